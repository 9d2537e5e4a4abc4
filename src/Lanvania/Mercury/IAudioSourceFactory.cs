using UnityEngine;
namespace Lanvania.Mercury
{
    public interface IAudioSourceFactory
    {
        /// <summary>
        /// An audio source on the GameObject, heard from where the object is.
        /// </summary>
        AudioSource Create3DAudioSource(GameObject gameObject);

        /// <summary>
        /// The scene's audio source of that type, heard the same everywhere.
        /// </summary>
        AudioSource Get2DAudioSource(AudioSourceType type);
    }
}
