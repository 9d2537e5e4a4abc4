using Lanvania.Interface.Framework;
using UnityEngine;

namespace Uniject.Impl
{
    /// <summary>
    /// Hands the engine's Update, OnApplicationQuit and OnDestroy to the <see cref="GameObjectBase"/> it wraps.
    /// </summary>
    public class UnityGameObjectBridge : MonoBehaviour
    {
        public GameObjectBase Wrapping;

        private void Update()
        {
            Wrapping.Update();
        }

        private void OnApplicationQuit()
        {
            Wrapping.OnApplicationQuit();
        }

        private void OnDestroy()
        {
            Wrapping.Dispose();
        }
    }
}
