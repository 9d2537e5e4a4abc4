using Lanvania.Interface.Primitives;

namespace Lanvania.Interface.Sprites
{
    public interface IAnimationController : ISpriteController
    {
        bool IsPlaying { get; }
        /// <summary>The frames described by the JSON text (a "frames" list and a "fps" rate), cut from the texture.</summary>
        void Initialize(string json, ITexture2D texture);
        void Play();
        void Stop();
        void Pause();
        void Resume();
    }
}
