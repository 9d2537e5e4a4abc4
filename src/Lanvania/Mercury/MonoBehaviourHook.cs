/*
 * Forwards its GameObject's Unity messages to a plain receiver object. Every handler calls
 * Receiver without a null check, so Receiver must be set before the first Update or a
 * NullReferenceException follows. When the component is destroyed, it disposes the receiver if the
 * receiver implements IDisposable; for ShaderPulse this stops the pulse.
 */
using System;
using UnityEngine;

namespace Lanvania.Mercury
{
    /// <summary>
    /// Hands the engine messages of its GameObject to a plain object, and disposes it when destroyed.
    /// </summary>
    public class MonoBehaviourHook : MonoBehaviour
    {
        public IMonoBehaviourHookReceiver Receiver { get; set; }

        private void Update() { Receiver.Update(); }
        /// <summary>
        /// Mouse down is passed on as OnClick and mouse up as OnRelease; nothing here calls the
        /// receiver's OnPress.
        /// </summary>
        private void OnMouseDown() { Receiver.OnClick(); }
        private void OnMouseUp() { Receiver.OnRelease(); }
        private void OnMouseDrag() { Receiver.OnMouseDrag(); }
        private void OnTriggerEnter(Collider other) { Receiver.OnTriggerEnter(other); }
        private void OnTriggerExit(Collider other) { Receiver.OnTriggerExit(other); }
        private void OnTriggerStay(Collider other) { Receiver.OnTriggerStay(other); }
        private void OnCollisionEnter(Collision collision) { Receiver.OnCollisionEnter(collision); }
        private void OnCollisionExit(Collision collision) { Receiver.OnCollisionExit(collision); }
        private void OnCollisionStay(Collision collision) { Receiver.OnCollisionStay(collision); }
        private void OnDrawGizmosSelected() { Receiver.OnDrawGizmosSelected(); }

        private void OnDestroy()
        {
            // The as cast yields null for a null or non-disposable receiver, so destruction then
            // does nothing.
            var disposable = Receiver as IDisposable;
            if (disposable != null)
            {
                disposable.Dispose();
            }
        }
    }
}
