/*
 * Cycles a volcano between a 30-second dormant phase and a 6-second eruption by swapping two sets
 * of particle systems in Update, using scaled time. Three seconds before an eruption, it raises an
 * about-to-erupt event on the bus with the time left and starts the eruption sound. While the game
 * is paused, or while an item is being placed, the cycle is halted and forced back to dormant. It
 * resumes on unpause or when an item is placed. The constructor already pauses it, so nothing runs
 * until ResumeEffects, Unpause or an item-placed event.
 */
using Lanvania.Common.Extensions;
using System.Collections.Generic;
using UnityEngine;

namespace Lanvania.Mercury
{
    public class VolcanoEffects : System.IDisposable, IMonoBehaviourHookReceiver, IPauseable
    {
        private const float SHAKE_START_TIME = 3f;
        private const float IDLE_TIME = 30f;
        private const float ACTIVE_TIME = 6f;

        private float _timer;
        /// <summary>
        /// Starts true so that the constructor's PauseEffects toggles into the dormant state,
        /// stopping the eruption particles and starting the dormant ones with the timer at 0.
        /// </summary>
        private bool _eruptionActive = true;
        /// <summary>
        /// Keeps the warning event and sound to once per dormant phase.
        /// </summary>
        private bool _aboutToEruptSent = false;
        private IEnumerable<ParticleSystem> _dormantEffects;
        private IEnumerable<ParticleSystem> _eruptionEffects;
        private IEventBus _eventBus;
        private IAssetLoader _assetLoader;
        private AudioSource _audioSource;
        /// <summary>
        /// Gates Update; false from construction until the cycle is resumed.
        /// </summary>
        private bool _effectsRunning;

        public VolcanoEffects(IEventBus eventBus, 
                              IAssetLoader assetLoader,
                              IEnumerable<ParticleSystem> dormantEffects, 
                              IEnumerable<ParticleSystem> eruptionEffects,
                              AudioSource audioSource)
        {
            _eventBus = eventBus;
            _assetLoader = assetLoader;
            _dormantEffects = dormantEffects;
            _eruptionEffects = eruptionEffects;
            _audioSource = audioSource;
            // This clip is what the warning step starts playing, 3 seconds before the eruption.
            _audioSource.clip = _assetLoader.VolcanoEruptAudioClip;

            _eventBus.OnItemBeingPlaced += ItemBeingPlaced;
            _eventBus.OnItemPlaced += ItemPlaced;

            PauseEffects();
        }

        #region IDisposable
        public void Dispose()
        {
            // Not doing anything with the objects, so will let Unity deal with destroying everything
            PauseEffects();

            _eventBus.OnItemBeingPlaced -= ItemBeingPlaced;
            _eventBus.OnItemPlaced -= ItemPlaced;
        }
        #endregion

        #region Update
        public void Update()
        {
            if (_effectsRunning)
            {
                DoLavaTimingEffects();
            }
        }

        private void DoLavaTimingEffects()
        {
            _timer += Time.deltaTime;

            // The warning fires in the first frame past 27 seconds (30 minus 3). The event carries
            // the time still left, so a timer of 27.02 gives 2.98 seconds.
            if (!_eruptionActive && _timer > (IDLE_TIME - SHAKE_START_TIME) && !_aboutToEruptSent)
            {
                _eventBus.OnVolcanoAboutToErupt.RaiseEvent(null, new VolcanoAboutToEruptArgs(IDLE_TIME - _timer));
                _aboutToEruptSent = true;
                _audioSource.Play();
            }

            // Each toggle zeroes the timer, so the 30- and 6-second thresholds count from the last
            // switch. Because the timer uses deltaTime, a time scale of zero also stalls it.
            if (!_eruptionActive && _timer > IDLE_TIME)
            {
                ToggleEruption();
            }

            if (_eruptionActive && _timer > ACTIVE_TIME)
            {
                ToggleEruption();
            }
        }
        #endregion

        /// <summary>
        /// Stops the dormant particles explicitly after PauseEffects, which starts them when it
        /// ends an eruption.
        /// </summary>
        private void ItemBeingPlaced(object sender, PlaceableItemArgs e)
        {
            PauseEffects();

            // have to stop everything while the item is being placed to prevent 
            // the placement indicators from shooting all over the place
            foreach (ParticleSystem system in _dormantEffects)
            {
                system.Stop();
            }
        }

        /// <summary>
        /// ResumeEffects only sets the running flag, so this restarts the cycle whatever state
        /// Pause left it in.
        /// </summary>
        private void ItemPlaced(object sender, PlaceableItemArgs e)
        {
            foreach (ParticleSystem system in _dormantEffects)
            {
                system.Play();
            }
            ResumeEffects();
        }

        /// <summary>
        /// Forces dormant state and resets the timer through ToggleEruption, so a pause
        /// mid-eruption restarts the 30s idle wait. The eruption sound stops; a warning already
        /// given is given again, with its sound, on resuming.
        /// </summary>
        private void PauseEffects()
        {
            if (_eruptionActive)
            {
                ToggleEruption();
            }
            _audioSource.Stop();
            _aboutToEruptSent = false;
            _effectsRunning = false;
        }

        /// <summary>
        /// Keeps the timer and phase. A pause at 20 seconds into a dormant phase resumes at 20, so
        /// the eruption comes after 10 more seconds of running time.
        /// </summary>
        public void ResumeEffects()
        {
            _effectsRunning = true;
        }

        /// <summary>
        /// Leaving an eruption starts the dormant particles and clears the warning flag for the
        /// next dormant phase. Entering one swaps the two sets the other way. Either way, the timer
        /// restarts at 0.
        /// </summary>
        private void ToggleEruption()
        {
            if (_eruptionActive)
            {
                foreach (ParticleSystem system in _eruptionEffects)
                {
                    system.Stop();
                }
                foreach(ParticleSystem system in _dormantEffects)
                {
                    system.Play();
                }
                _aboutToEruptSent = false; 
            }
            else
            {
                foreach(ParticleSystem system in _eruptionEffects)
                {
                    system.Play();
                }
                foreach (ParticleSystem system in _dormantEffects)
                {
                    system.Stop();
                }
                
            }
            _eruptionActive = !_eruptionActive;
            _timer = 0.0f;
        }

        #region IPauseable Methods
        public void Pause()
        {
            PauseEffects();
        }

        public void Unpause()
        {
            ResumeEffects();
        }
        #endregion

        #region IMonoBehaviourHookReceiver Methods
        #region InputHandling
        public void OnClick()
        {
            // Not Required
        }

        public void OnPress()
        {
            // Not Required
        }

        public void OnRelease()
        {
            // Not Required
        }

        public void OnMouseDrag()
        {
            // Not Required
        }

        public void OnTriggerEnter(Collider other)
        {
            // Not Required
        }

        public void OnTriggerExit(Collider other)
        {
            // Not Required
        }

        public void OnTriggerStay(Collider other)
        {
            // Not Required
        }

        public void OnCollisionEnter(Collision collision)
        {
            // Not Required
        }

        public void OnCollisionExit(Collision collision)
        {
            // Not Required
        }

        public void OnCollisionStay(Collision collision)
        {
            // Not Required
        }

        public void OnDrawGizmosSelected()
        {
            // Not Required
        }
        #endregion
        #endregion
    }
}
