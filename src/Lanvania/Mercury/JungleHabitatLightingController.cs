/*
 * Plays a timed lights-out sequence once the reward game timer reports it is out of time. The
 * OutOfTime handler only zeroes the timer and arms flags, and Update does the work. On the first
 * Update after arming, it turns off the directional light, turns on all three spotlights and plays
 * one sound. It then counts unscaled time: at 1 second the left and right spotlights go out with a
 * second sound, and at 2 seconds the center one goes out with a third sound and the sequence ends.
 * The directional light is not turned back on here. A further OutOfTime restarts the sequence from
 * the start.
 */
namespace Lanvania.Mercury
{
    using UnityEngine;

    public class JungleHabitatLightingController : System.IDisposable, IMonoBehaviourHookReceiver
    {
        /// <summary>
        /// Seconds after arming at which the outer spotlights, and then the center spotlight, are
        /// switched off.
        /// </summary>
        private const float OUTER_LIGHT_KILL = 1.0f;
        private const float CENTER_LIGHT_KILL = 2.0f;
        
        private IRewardGameTimer _rewardGameTimer;
        private IAssetLoader _assetLoader;
        private Light _directionalLight;
        private Light _spotlightCenter;
        private Light _spotlightLeft;
        private Light _spotlightRight;
        private AudioSource _audioSource;

        private float _timer;
        /// <summary>
        /// Makes the spotlight switch-on and the first sound happen once, in the first Update after
        /// arming.
        /// </summary>
        private bool _turnOnSpotlights;
        private bool _outerLightsOff = false;
        private bool _centerLightOff = false;
        /// <summary>
        /// True while the sequence runs; cleared at the center-light step, after which Update does
        /// nothing.
        /// </summary>
        private bool _killTheLights = false;

        public JungleHabitatLightingController(IRewardGameTimer rewardGameTimer,
                                               IAssetLoader assetLoader, 
                                               Light directionalLight,
                                               Light spotlightCenter,
                                               Light spotlightLeft,
                                               Light spotlightRight,
                                               AudioSource audioSource)
        {
            _rewardGameTimer = rewardGameTimer;
            _assetLoader = assetLoader;
            _directionalLight = directionalLight;
            _spotlightCenter = spotlightCenter;
            _spotlightLeft = spotlightLeft;
            _spotlightRight = spotlightRight;
            _audioSource = audioSource;

            _timer = 0f; 

            _rewardGameTimer.OutOfTime += OutOfTime;
        }

        public void Update()
        {
            if (_killTheLights)
            {
                if (_turnOnSpotlights)
                {
                    _directionalLight.enabled = false;
                    _spotlightCenter.enabled = true;
                    _spotlightLeft.enabled = true;
                    _spotlightRight.enabled = true;
                    _audioSource.PlayOneShot(_assetLoader.LightsOut3AudioClip);

                    _turnOnSpotlights = false;
                }

                // Unscaled delta keeps the sequence moving even when the game's time scale is zero
                // or slowed. At 60 frames per second, the outer lights go out about 60 frames
                // after arming.
                _timer = _timer + Time.unscaledDeltaTime;

                // The off flags make each step fire once. Both checks run in the same Update, so
                // one long frame that takes the timer past 2 seconds fires both steps together.
                if (_timer >= OUTER_LIGHT_KILL && !(_outerLightsOff)) 
                {
                    _spotlightLeft.enabled = false;
                    _spotlightRight.enabled = false;
                    _audioSource.PlayOneShot(_assetLoader.LightsOut1AudioClip);
                    _outerLightsOff = true;
                }

                if (_timer >= CENTER_LIGHT_KILL && !(_centerLightOff))
                {
                    _killTheLights = false;
                    _spotlightCenter.enabled = false;
                    _audioSource.PlayOneShot(_assetLoader.LightsOut2AudioClip);
                    _centerLightOff = true;
                }
            }
        }

        public void Dispose()
        {
            // nothing to do for now
        }

        /// <summary>
        /// Rearms the sequence and restarts its timer.
        /// </summary>
        private void OutOfTime()
        {
            _timer = 0f;
            _outerLightsOff = false;
            _centerLightOff = false;
            _killTheLights = true;
            _turnOnSpotlights = true;
        }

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
    }
}
