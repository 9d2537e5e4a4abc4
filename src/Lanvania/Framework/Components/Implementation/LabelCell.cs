/*
 * Pairs a text sprite with its cell background so the two can be placed, shown, hidden and
 * disposed as one cell.
 */
using System;
using Lanvania.Common;
using Lanvania.Interface.Sprites;

namespace Lanvania.Framework.Components.Implementation
{
    /// <summary>
    /// A label of the selectable table: its text on a cell background.
    /// </summary>
    public class LabelCell : IDisposable
    {
        private readonly IRectangleSprite _background;
        private readonly IText _text;

        public LabelCell(IRectangleSprite background, IText text, double fontSize)
        {
            _background = background;
            _text = text;
            // The size is truncated, not rounded: 13.9 becomes 13.
            _text.FontSize = (int)fontSize;
            // The text becomes the background's child; the methods below then move and show only
            // the background.
            _text.ChangeParentTo(_background, false);
            _text.Location = new Point(4, 4);
        }

        public void SetCellLocation(Point location)
        {
            _background.Location = location;
        }

        public void Show()
        {
            _background.Visible = true;
        }

        public void Hide()
        {
            _background.Visible = false;
        }

        public void Dispose()
        {
            // The child text is disposed before the background it was parented to.
            _text.Dispose();
            _background.Dispose();
        }
    }
}
