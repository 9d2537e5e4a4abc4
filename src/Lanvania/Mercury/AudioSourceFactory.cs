/*
 * Hands out audio sources. A 3D source is added to the given object on every call and is not kept,
 * while 2D sources are cached one per AudioSourceType, each on an object of its own.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Lanvania.Mercury
{
    public class AudioSourceFactory : IAudioSourceFactory
    {
        private readonly Dictionary<AudioSourceType, AudioSource> _sources = new Dictionary<AudioSourceType, AudioSource>();

        public AudioSource Create3DAudioSource(GameObject gameObject)
        {
            return gameObject.AddComponent<AudioSource>();
        }

        /// <summary>One source per type, each on its own object, made on first use.</summary>
        public AudioSource Get2DAudioSource(AudioSourceType type)
        {
            AudioSource source;
            // A cached source whose object was destroyed compares equal to null in Unity, so it is
            // made again and replaces the old entry.
            if (!_sources.TryGetValue(type, out source) || source == null)
            {
                source = new GameObject(type + "AudioSource").AddComponent<AudioSource>();
                _sources[type] = source;
            }
            return source;
        }
    }
}
