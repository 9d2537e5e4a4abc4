/*
 * A sprite controller that sets a rectangle's initial size, resizes it and sets its color.
 */
using Lanvania.Common;

namespace Lanvania.Interface.Sprites
{
    public interface IRectangleController : ISpriteController
    {
        void Initialize(int width, int height);
        void Resize(int width, int height);
        void SetColor(Color color);
    }
}
