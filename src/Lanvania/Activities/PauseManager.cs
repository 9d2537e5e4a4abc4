/*
 * Keeps a registry of pausable items and switches them all between paused and running together.
 * Paused or Resumed is raised once per actual change; repeated Pause or Resume calls do nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lanvania.Common.Extensions;
using Lanvania.Interface.Framework;
using Lanvania.Interface.Manager;

namespace Lanvania.Activities
{
    /// <summary>
    /// Pauses and resumes everything that plays (audio, animations, pointers) together.
    /// </summary>
    public class PauseManager : IPauseManager
    {
        private readonly List<IPausable> _pausables = new List<IPausable>();

        public event EventHandler Paused;
        public event EventHandler Resumed;

        public bool IsPaused { get; private set; }

        /// <summary>One added while the game is paused starts out paused.</summary>
        public void Add(IPausable pausable)
        {
            // Duplicates are ignored, so an item is never paused twice by one Pause.
            if (_pausables.Contains(pausable)) return;
            _pausables.Add(pausable);
            if (IsPaused) pausable._internal_Pause();
        }

        public void Remove(IPausable pausable)
        {
            // Removing an item does not resume it, even while the game is paused.
            _pausables.Remove(pausable);
        }

        public void Pause()
        {
            if (IsPaused) return;
            IsPaused = true;
            // A copy is iterated so that a pause handler can add or remove items.
            foreach (var pausable in _pausables.ToList()) pausable._internal_Pause();
            Paused.RaiseEvent(this, EventArgs.Empty);
        }

        public void Resume()
        {
            if (!IsPaused) return;
            IsPaused = false;
            foreach (var pausable in _pausables.ToList()) pausable._internal_Resume();
            Resumed.RaiseEvent(this, EventArgs.Empty);
        }
    }
}
