/*
 * Keeps the movie texture handed to Initialize, on top of the sprite controller's behaviour; it
 * stays null until that call.
 */
using Lanvania.Interface.Primitives;
using Lanvania.Interface.Sprites;

namespace Uniject.Impl
{
    /// <summary>
    /// Shows a movie texture.
    /// </summary>
    public class UnityVideoController : UnitySpriteController, IVideoController
    {
        public IMovieTexture MovieTexture { get; private set; }

        public void Initialize(IMovieTexture movieTexture)
        {
            MovieTexture = movieTexture;
        }
    }
}
