/*
 * Lets the player turn the monkey model about its own vertical axis by dragging the mouse. Only
 * the drag hook does anything: each call rotates the transform by the horizontal mouse axis
 * reading times a fixed speed. Update, Dispose and every other hook are empty.
 */
using Lanvania.Mercury;
using UnityEngine;

namespace Lanvania.Mercury.JungleHabitat
{

    public class SpinMonkeyController : System.IDisposable, IMonoBehaviourHookReceiver
    {
        private Transform _monkeyTransform;
        /// <summary>
        /// Degrees of turn per unit of the Mouse X axis reading.
        /// </summary>
        private float spinSpeed = 5.0f;

        public SpinMonkeyController(Transform monkeyTransform)
        {
            _monkeyTransform = monkeyTransform;
        }

        #region InputHandling
        public void OnMouseDrag()
        {
            // Rotate works in local space by default. A Mouse X reading of 2 gives Vector3.down *
            // 2 * 5, which is a turn of -10 degrees about the local up axis, so dragging right
            // turns the model the opposite way to a positive yaw.
            _monkeyTransform.Rotate(Vector3.down * Input.GetAxis("Mouse X") * spinSpeed);
        }
        #endregion

        public void Update()
        {
        }

        #region Dispose
        public void Dispose()
        {
            // nothing to dispose
        }
        #endregion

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
