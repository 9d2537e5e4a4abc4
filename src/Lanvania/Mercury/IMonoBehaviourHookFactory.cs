using UnityEngine;
namespace Lanvania.Mercury
{
    public interface IMonoBehaviourHookFactory
    {
        /// <summary>
        /// Hooks the receiver to the GameObject, which hands it its engine messages.
        /// </summary>
        MonoBehaviourHook Create(IMonoBehaviourHookReceiver receiver, GameObject gameObject);
    }
}
