using System;
using UnityEngine;

namespace Uniject.Impl
{
    /// <summary>
    /// A scene object that calls an action every frame, for the services the scene's container makes; it goes with
    /// its scene.
    /// </summary>
    public class FrameUpdater : MonoBehaviour
    {
        private Action _update;

        public static FrameUpdater Create(string name, Action update)
        {
            var go = new GameObject(name);
            var updater = go.AddComponent<FrameUpdater>();
            updater._update = update;
            return updater;
        }

        public void Update()
        {
            _update();
        }
    }
}
