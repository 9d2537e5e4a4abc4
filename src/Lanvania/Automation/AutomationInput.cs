/*
 * Decorates a wrapped IInput: every member forwards to it, and only GetMouseButtonDown adds
 * behaviour.
 */
using Lanvania.Interface.Framework;
using Lanvania.Interface.Primitives;
using UnityEngine;

namespace Lanvania.Automation
{
    /// <summary>
    /// Passes the real input through during automation runs, logging each press.
    /// </summary>
    public class AutomationInput : IInput
    {
        private readonly IInput _input;
        private readonly ILogger _logger;

        public AutomationInput(IInput input, ILogger logger)
        {
            _input = input;
            _logger = logger;
        }

        /// <summary>
        /// Held and released states pass through without logging, keeping the log to one line per
        /// press.
        /// </summary>
        public bool GetMouseButton(int button)
        {
            return _input.GetMouseButton(button);
        }

        public bool GetMouseButtonDown(int button)
        {
            bool down = _input.GetMouseButtonDown(button);
            // Logs only when a press is reported, with the wrapped input's current mouse position,
            // and returns the same value so callers see unchanged input.
            if (down) _logger.DebugFormat("Automation: button {0} pressed at {1}", button, _input.MousePosition);
            return down;
        }

        public bool GetMouseButtonUp(int button)
        {
            return _input.GetMouseButtonUp(button);
        }

        public Vector3 MousePosition
        {
            get { return _input.MousePosition; }
        }

        public int TouchCount
        {
            get { return _input.TouchCount; }
        }
    }
}
