using UnityEngine;

namespace Lanvania.Mercury
{
    public class AudioSourceFactory : IAudioSourceFactory
    {
        public AudioSource Create3DAudioSource(GameObject gameObject)
        {
            return gameObject.AddComponent<AudioSource>();
        }
    }
}
