// Stand-in for the Unity engine's Input: the host sets keys and mouse buttons for one frame from the player's input lines.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2
    }

    public static partial class Input
    {
        private static readonly HashSet<KeyCode> _held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> _down = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> _up = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> _holding = new HashSet<KeyCode>();
        private static int _frame = -1;

        public static Vector3 mousePosition;
        private static Vector3 _lastMousePosition;

        public static int touchCount;

        public static string inputString { get; private set; } = "";

        /// <summary>Presses a key (or mouse button) for the next frame; it is released the frame after.</summary>
        public static void Press(KeyCode key)
        {
            Sync();
            _down.Add(key);
            _held.Add(key);
            if (key >= KeyCode.Space && key <= KeyCode.Z) inputString += ((char)key).ToString();
        }

        /// <summary>Presses a key (or mouse button) and keeps it held until <see cref="Release"/>.</summary>
        public static void Hold(KeyCode key)
        {
            Press(key);
            _holding.Add(key);
        }

        /// <summary>Lets a held key go: it comes up at the end of the frame.</summary>
        public static void Release(KeyCode key)
        {
            _holding.Remove(key);
        }

        private static void Sync()
        {
            if (_frame == Time.frameCount) return;
            _frame = Time.frameCount;
        }

        /// <summary>Ends the frame's presses: what went down this frame is released in the next.</summary>
        public static void EndFrame()
        {
            _lastMousePosition = mousePosition;
            _up.Clear();
            foreach (var key in _held) if (!_down.Contains(key) && !_holding.Contains(key)) _up.Add(key);
            _held.ExceptWith(_up);
            _down.Clear();
            inputString = "";
        }

        /// <summary>"Mouse X"/"Mouse Y": how far the mouse moved this frame, at the default sensitivity 0.1.</summary>
        public static float GetAxis(string axisName)
        {
            var delta = mousePosition - _lastMousePosition;
            return 0.1f * (axisName == "Mouse X" ? delta.x : axisName == "Mouse Y" ? delta.y : 0f);
        }

        public static bool GetKey(KeyCode key) { return _held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return _down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return _up.Contains(key); }
        public static bool GetMouseButton(int button) { return _held.Contains(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return _down.Contains(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return _up.Contains(KeyCode.Mouse0 + button); }

        public static bool anyKeyDown
        {
            get { return _down.Count > 0; }
        }

        public static bool anyKey
        {
            get { return _held.Count > 0; }
        }
    }
}
