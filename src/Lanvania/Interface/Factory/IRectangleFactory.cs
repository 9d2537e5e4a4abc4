/*
 * Creates rectangle sprites, from a Rect or with no Rect given, and drawable rectangles. Each can
 * optionally sit under a parent.
 */
using Lanvania.Common;
using Lanvania.Interface.Sprites;

namespace Lanvania.Interface.Factory
{
    public interface IRectangleFactory
    {
        IRectangleSprite Create(Rect rect, ISprite parent = null);
        IRectangleSprite Create(ISprite parent = null);
        IDrawableRectangle CreateDrawable(ISprite parent = null);
    }
}
