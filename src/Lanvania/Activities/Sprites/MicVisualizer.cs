/*
 * Builds a rectangle-type sprite that groups the meter's pieces. The constructor moves an optional
 * existing graphic under it, then creates copies of the named media as children, each placed at a
 * multiple of the offsets. Only the visualization type is kept for later reads.
 */
using Lanvania.Common;
using Lanvania.Interface.Enum;
using Lanvania.Interface.Manager;
using Lanvania.Interface.Media;
using Lanvania.Interface.Primitives;
using Lanvania.Interface.Sprites;
using Uniject.ActivityFramework;

namespace Lanvania.Activities.Sprites
{
    /// <summary>
    /// A microphone meter: the given graphic, then a row of graphics of the named media, each set off from the one
    /// before by the offsets, in a rectangle.
    /// </summary>
    public class MicVisualizer : Sprite, IMicVisualizer
    {
        public MicVisualizer(IGraphic visualizationGraphic, IMediaSet mediaSet, string visualizationGraphicMediaName, VisualizationType visualizationType,
                             IRectangleController rectangleController, GraphicFactory graphicFactory, StateManager stateManager, ILayoutManager layoutManager,
                             TweenFactory tweenFactory, IMicrophone microphone, int numberOfGraphics, double xOffset, double yOffset, ISprite parent)
            : base(visualizationGraphicMediaName, parent, rectangleController, layoutManager, tweenFactory, stateManager)
        {
            VisualizationType = visualizationType;
            // A null graphic is skipped, and the row then holds only the created copies.
            if (visualizationGraphic != null) visualizationGraphic.ChangeParentTo(this, false);
            for (int i = 1; i <= numberOfGraphics; i++)
            {
                // Counting from 1 places the first copy one offset away from the origin. For
                // example, with xOffset 20, yOffset 0 and three graphics, the copies land at x 20,
                // 40 and 60.
                graphicFactory.Create(mediaSet, visualizationGraphicMediaName, this).Location = new Point(i * xOffset, i * yOffset);
            }
        }

        public VisualizationType VisualizationType { get; private set; }

        public override SpriteType SpriteType
        {
            get { return SpriteType.Rectangle; }
        }
    }
}
