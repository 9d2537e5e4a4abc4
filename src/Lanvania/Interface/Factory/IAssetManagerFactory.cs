/*
 * Creates asset managers for a media set: one for audio, and a typed one for sprites whose type
 * must be a class implementing ISprite.
 */
using Lanvania.Interface.Media;
using Lanvania.Interface.Sprites;

namespace Lanvania.Interface.Factory
{
    public interface IAssetManagerFactory
    {
        IAudioAssetManager CreateAudioManager(IMediaSet mediaSet);
        ISpriteAssetManager<T> CreateSpriteManager<T>(IMediaSet mediaSet) where T : class, ISprite;
    }
}
