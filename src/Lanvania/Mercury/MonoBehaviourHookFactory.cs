/*
 * Adds a new hook component to the given GameObject and sets its receiver before returning. The
 * hook therefore has a receiver before its first Update. Each call adds a separate hook, even on
 * the same object.
 */
using UnityEngine;

namespace Lanvania.Mercury
{
    public class MonoBehaviourHookFactory : IMonoBehaviourHookFactory
    {
        public MonoBehaviourHook Create(IMonoBehaviourHookReceiver receiver, GameObject gameObject)
        {
            var hook = gameObject.AddComponent<MonoBehaviourHook>();
            hook.Receiver = receiver;
            return hook;
        }
    }
}
