/*
 * Sprite controller that receives an IMovieTexture through Initialize.
 */
using Lanvania.Interface.Primitives;

namespace Lanvania.Interface.Sprites
{
    public interface IVideoController : ISpriteController
    {
        void Initialize(IMovieTexture movieTexture);
    }
}
