using System.Collections.Generic;
using Lanvania.Common;
using Lanvania.Common.Api;
using Lanvania.Interface.Media;
using Lanvania.Interface.Sprites;

namespace Lanvania.Activities.Sprites
{
    /// <summary>
    /// A number shown with digit graphics (the media name followed by the digit) in a row starting at a location,
    /// padded with zeros to the minimum number of digits.
    /// </summary>
    public class GraphicalCounter : IGraphicalCounter
    {
        private readonly IRectangleSprite _container;
        private readonly List<IGraphic> _digits = new List<IGraphic>();

        public GraphicalCounter(IMediaSet mediaSet, RectangleFactory rectangleFactory, GraphicFactory graphicFactory, string mediaName, Point startLocation,
                                int number, int digitOffset, int minimumNumberOfDigits, bool visibility, bool waitForDownload)
        {
            _container = rectangleFactory.Create(null);
            _container.Location = startLocation;
            _container.Visible = visibility;
            var text = number.ToString().PadLeft(minimumNumberOfDigits, '0');
            for (int i = 0; i < text.Length; i++)
            {
                var digit = graphicFactory.Create(mediaSet, mediaName + text[i], _container);
                digit.Location = new Point(i * digitOffset, 0);
                _digits.Add(digit);
            }
        }
    }
}
