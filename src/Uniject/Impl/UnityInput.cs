/*
 * Passes mouse and touch queries straight to the engine's input on every call. Button numbers
 * follow the engine's convention: 0 is the primary button, 1 the secondary and 2 the middle.
 */
using Lanvania.Interface.Primitives;
using UnityEngine;

namespace Uniject.Impl
{
    /// <summary>
    /// <see cref="IInput"/> over the engine's Input.
    /// </summary>
    public class UnityInput : IInput
    {
        public bool GetMouseButton(int button) { return Input.GetMouseButton(button); }
        public bool GetMouseButtonDown(int button) { return Input.GetMouseButtonDown(button); }
        public bool GetMouseButtonUp(int button) { return Input.GetMouseButtonUp(button); }
        public Vector3 MousePosition { get { return Input.mousePosition; } }
        public int TouchCount { get { return Input.touchCount; } }
    }
}
