/*
 * A graphic whose texture is always loaded readable, because true is passed as the base's readable
 * flag. It also keeps the Invert flag and DrawOffset point given at construction, for drawing code
 * to read. Both are fixed once built; loading, sizing and download waiting all come from Graphic.
 */
using Lanvania.Activities.Media;
using Lanvania.Common;
using Lanvania.Interface.Manager;
using Lanvania.Interface.Media;
using Lanvania.Interface.Sprites;
using Uniject.ActivityFramework;

namespace Lanvania.Activities.Sprites
{
    /// <summary>
    /// A graphic drawn on: its bitmap is kept readable, and strokes land offset by DrawOffset, inverted when asked.
    /// </summary>
    public class DrawableGraphic : Graphic, IDrawableGraphic
    {
        public DrawableGraphic(IMediaSet mediaSet, string mediaName, bool invert, Point drawOffset, IImageController imageController, ISprite parent,
                               ILayoutManager layoutManager, BlinkManager blinkManager, FlashManager flashManager, StateManager stateManager,
                               MediaElementLoaderFactory mediaElementLoaderFactory, TweenFactory tweenFactory)
            : base(mediaSet, mediaName, imageController, true, parent, layoutManager, blinkManager, flashManager, mediaElementLoaderFactory,
                   tweenFactory, stateManager)
        {
            Invert = invert;
            DrawOffset = drawOffset;
        }

        public bool Invert { get; private set; }
        public Point DrawOffset { get; private set; }
    }
}
