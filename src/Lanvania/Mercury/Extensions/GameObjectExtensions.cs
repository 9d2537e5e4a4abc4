using System.Linq;
using UnityEngine;

namespace Lanvania.Mercury.Extensions
{
    public static class GameObjectExtensions
    {
        /// <summary>
        /// The first receiver of type <typeparamref name="T"/> hooked to the GameObject, or null.
        /// </summary>
        public static T GetHookReceiver<T>(this GameObject gameObject) where T : class
        {
            return gameObject.GetComponents<MonoBehaviourHook>().Select(hook => hook.Receiver).OfType<T>().FirstOrDefault();
        }
    }
}
