/*
 * Makes a flytrap snap, with a sound, when the monkey comes within 3 units of it. The distance
 * check runs in CheckDistance, which is handed to a timer from the timer factory; the Update hook
 * is empty. The monkey's transform is fetched lazily from the monkey factory, so a call that finds
 * none stored only fetches it, and the distance test starts on a later call. Dispose releases the
 * timer, and the editor gizmo draws the trigger radius as a translucent green sphere.
 */
using Lanvania.Mercury;
using UnityEngine;

namespace Lanvania.Mercury
{
    public class VenusFlytrap : System.IDisposable, IMonoBehaviourHookReceiver
    {
        private ITimerFactory _timerFactory;
        private ITimer _distanceCheckThrottleTimer;
        private IMonkeyFactory _monkeyFactory;

        /// <summary>
        /// Null until the monkey factory returns a transform; CheckDistance keeps asking while it
        /// is null.
        /// </summary>
        private Transform _monkeyTransform;
        private Transform _flytrapTransform;
        private Animator _animator;
        private AudioSource _audioSource;
        private AudioClip _audioClip;
        private bool _paused;
        /// <summary>
        /// Trigger radius in world units, also used as the gizmo sphere's radius.
        /// </summary>
        private float _activateDistance = 3f;

        public VenusFlytrap(ITimerFactory timerFactory, 
                            IMonkeyFactory monkeyFactory,
                            Transform transform,
                            Animator animator,
                            AudioSource audioSource,
                            AudioClip audioClip)
        {
            _timerFactory = timerFactory;
            _monkeyFactory = monkeyFactory;

            _flytrapTransform = transform;
            _animator = animator;
            _animator.StopPlayback();

            // Audio
            _audioSource = audioSource;
            // With linear rolloff, the snap sound fades to silence at the audio source's max
            // distance instead of following Unity's default logarithmic curve.
            _audioSource.rolloffMode = AudioRolloffMode.Linear;
            _audioClip = audioClip;

            _distanceCheckThrottleTimer = _timerFactory.Create(CheckDistance, 0.25f, true, false);
        }

        private void CheckDistance()
        {
            if(_monkeyTransform == null)
            {
                _monkeyTransform = _monkeyFactory.GetMonkeyTransform();
            }
            else
            {
                // Skipping while layer 0 is in the Snapping state stops a monkey that stays close
                // from replaying the sound and restarting the animation partway through a snap.
                if (_animator.GetCurrentAnimatorStateInfo(0).IsName("Snapping"))
                {
                    return;
                }

                // Compares squared distances, which avoids a square root. With the 3-unit radius,
                // a monkey 2.9 units away gives 8.41 < 9 and triggers the snap; one at exactly 3
                // units gives 9 and does not.
                if ((_monkeyTransform.position - _flytrapTransform.position).sqrMagnitude < (_activateDistance * _activateDistance))
                {
                    // Activate Venus Flytrap
                    _audioSource.PlayOneShot(_audioClip);
                    _animator.Play("Snapping");
                }
            }
        }
        #region IDisposable

        public void Dispose()
        {
            _distanceCheckThrottleTimer.Dispose();
        }
        #endregion

        #region Update
        public void Update()
        {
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
            // Draw sphere around Venus Flytrap
            Gizmos.color = new Color(0,1,0,0.3f);
            Gizmos.DrawSphere(_flytrapTransform.position, _activateDistance);
        }
        #endregion
        #endregion
    }
}
