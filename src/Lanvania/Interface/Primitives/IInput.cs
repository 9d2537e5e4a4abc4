/*
 * Exposes mouse button state by button index, the mouse position as a Unity Vector3, and the touch
 * count.
 */
using UnityEngine;

namespace Lanvania.Interface.Primitives
{
    /// <summary>
    /// Mouse and touch input.
    /// </summary>
    public interface IInput
    {
        bool GetMouseButton(int button);
        bool GetMouseButtonDown(int button);
        bool GetMouseButtonUp(int button);
        Vector3 MousePosition { get; }
        int TouchCount { get; }
    }
}
