using UnityEngine;
namespace Lanvania.Mercury
{
    /// <summary>
    /// A plain object that receives the engine messages of the GameObject it is hooked to.
    /// </summary>
    public interface IMonoBehaviourHookReceiver
    {
        void Update();
        void OnClick();
        void OnPress();
        void OnRelease();
        void OnMouseDrag();
        void OnTriggerEnter(Collider other);
        void OnTriggerExit(Collider other);
        void OnTriggerStay(Collider other);
        void OnCollisionEnter(Collision collision);
        void OnCollisionExit(Collision collision);
        void OnCollisionStay(Collision collision);
        void OnDrawGizmosSelected();
    }
}
