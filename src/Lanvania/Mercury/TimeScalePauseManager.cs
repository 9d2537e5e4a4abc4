/*
 * Pauses by setting Unity's time scale to 0, which halts scaled time such as Time.deltaTime, then
 * pauses each registered object; unpausing reverses both.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Lanvania.Mercury
{
    /// <summary>
    /// Pauses by stopping game time (time scale 0) and pausing every registered object.
    /// </summary>
    public class TimeScalePauseManager : IPauseableManager
    {
        private readonly List<IPauseable> _pauseables = new List<IPauseable>();

        public void Register(IPauseable pauseable)
        {
            _pauseables.Add(pauseable);
        }

        public void Pause()
        {
            Time.timeScale = 0f;
            foreach (var pauseable in _pauseables) pauseable.Pause();
        }

        public void Unpause()
        {
            // Restores a scale of 1, not whatever scale was set before Pause.
            Time.timeScale = 1f;
            foreach (var pauseable in _pauseables) pauseable.Unpause();
        }
    }
}
