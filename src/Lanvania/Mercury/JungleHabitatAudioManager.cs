/*
 * Starts looping music once its fields are injected, and lowers it to 0.3 volume while a chosen
 * source plays. Each frame, Update checks that source and restores full volume as soon as it is no
 * longer playing. Only one source is tracked, so a later DuckingOn replaces the earlier one.
 */
using UnityEngine;
using Zenject;

namespace Lanvania.Mercury
{
    /// <summary>
    /// Plays the habitat's music, lowered while a voice plays (an instruction on the dialog source, or a booster
    /// message on its own source).
    /// </summary>
    public class JungleHabitatAudioManager : MonoBehaviour, IAudioSourceManager, IDuckingManager
    {
        private const float DUCKED_VOLUME = 0.3f;

        [Inject] private IAudioSourceFactory _audioSourceFactory;
        [Inject] private IAssetLoader _assetLoader;
        private AudioSource _music;
        private AudioSource _fullVolumeSource;

        /// <summary>
        /// Runs after injection, so the factory and asset loader are already set when the music
        /// source is fetched.
        /// </summary>
        [PostInject]
        public void StartMusic()
        {
            _music = _audioSourceFactory.Get2DAudioSource(AudioSourceType.Music);
            _music.clip = _assetLoader.MusicAudioClip;
            _music.loop = true;
            _music.Play();
        }

        public void DuckingOn()
        {
            DuckingOn(_audioSourceFactory.Get2DAudioSource(AudioSourceType.Dialog), 0f);
        }

        public void DuckingOn(AudioSource fullVolumeSource, float interval)
        {
            _fullVolumeSource = fullVolumeSource;
            _music.volume = DUCKED_VOLUME;
        }

        public void DuckingOff()
        {
            _fullVolumeSource = null;
            _music.volume = 1f;
        }

        public void Update()
        {
            // The source must already be playing when DuckingOn is called; otherwise the next
            // frame finds it idle and puts the music straight back to full volume.
            if (_fullVolumeSource != null && !_fullVolumeSource.isPlaying) DuckingOff();
        }
    }
}
