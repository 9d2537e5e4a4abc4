using UnityEngine;
namespace Lanvania.Mercury
{
    public interface IAudioSourceFactory
    {
        /// <summary>
        /// An audio source on the GameObject, heard from where the object is.
        /// </summary>
        AudioSource Create3DAudioSource(GameObject gameObject);
    }
}
