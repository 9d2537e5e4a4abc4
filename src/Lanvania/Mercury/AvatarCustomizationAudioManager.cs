using Lanvania.Common;
using Lanvania.Services.Implementation;
using Lanvania.Interface;
using UnityEngine;
using Zenject;

namespace Lanvania.Mercury
{
    // this class controls the music of the avatar customization
    public class AvatarCustomizationAudioManager : MonoBehaviour, IDuckingManager, IPauseable
    {
        // the background music volume
        private const float BACKROUND_MUSIC_VOLUME = 0.2f;

        private const float DUCKING_LEVEL = 0.7f;

        // managers
        [Inject] private ITimerFactory _timerFactory;
        /// <summary>
        /// Registered in Start and never unregistered, so the pause manager keeps a reference after
        /// this object is destroyed.
        /// </summary>
        [Inject] private IPauseableManager _pauseableManager;

        // the audio source of the background music
        public AudioSource BackgroundMusicAudioSource;
        // the audio clip of the background music
        public AudioClip BackgroundMusicAudioClip;

        // called at the start by unity
        public void Start()
        {
            // register this with the pause manager so we get pause and unpause events
            _pauseableManager.Register(this);

            // setup and play the background track
            BackgroundMusicAudioSource.clip = BackgroundMusicAudioClip;
            // Base level 0.2; ducking drops it to 0.7 × 0.2 = 0.14 and DuckingOff restores 0.2.
            BackgroundMusicAudioSource.volume = BACKROUND_MUSIC_VOLUME;
            // Assumes both audio fields are assigned in the inspector; Start does no null check.
            BackgroundMusicAudioSource.Play();
        }

        // ducking contract

        public void DuckingOn(AudioSource fullVolumeSource, float interval)
        {
            // turn the music down
            BackgroundMusicAudioSource.volume = DUCKING_LEVEL * BACKROUND_MUSIC_VOLUME;
            // turn the music back up
            _timerFactory.Create(DuckingOff, interval, false, true);
        }

        /// <summary>
        /// Restores the base volume unconditionally, so overlapping ducks end when the first timer
        /// fires.
        /// </summary>
        public void DuckingOff()
        {
            // volume back up
            BackgroundMusicAudioSource.volume = BACKROUND_MUSIC_VOLUME;
        }

        // pause contract

        public void Pause()
        {
            // pause the music
            BackgroundMusicAudioSource.Pause();
        }

        /// <summary>
        /// UnPause only resumes a source paused by Pause; it does not start a stopped one.
        /// </summary>
        public void Unpause()
        {
            // unpause the music
            BackgroundMusicAudioSource.UnPause();
        }
    }
}
