using System;
using UnityEngine;

namespace Uniject.Impl
{
    /// <summary>
    /// A scene object that calls an action every frame, for the services that live outside the scene.
    /// </summary>
    public class FrameUpdater : MonoBehaviour
    {
        private Action _update;

        public static FrameUpdater Create(string name, Action update)
        {
            var go = new GameObject(name);
            DontDestroyOnLoad(go);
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
