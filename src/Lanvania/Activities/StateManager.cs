using System;
using System.Collections.Generic;
using Lanvania.Common.Extensions;
using Lanvania.Interface.Event;
using Lanvania.Interface.Framework;
using Lanvania.Interface.Manager;
using Uniject.Impl;

namespace Lanvania.Activities
{
    /// <summary>
    /// Holds the waits of the running activity, checked every frame until complete, and runs the game's reactions
    /// to input, reporting what they throw through ExceptionCaught.
    /// </summary>
    public class StateManager : IStateManager
    {
        private readonly List<WaitEvent> _waits = new List<WaitEvent>();

        public StateManager(ILogger logger)
        {
            Logger = logger;
            FrameUpdater.Create("StateManager", () => Execute(CheckWaits));
        }

        public event EventHandler ExceptionCaught;

        public ILogger Logger { get; private set; }

        public bool IsWaiting
        {
            get { return _waits.Count > 0; }
        }

        /// <summary>The wait is checked from the next frame on.</summary>
        public void WaitFor(WaitEvent waitEvent)
        {
            _waits.Add(waitEvent);
        }

        private void CheckWaits()
        {
            _waits.RemoveAll(w => w.IsComplete);
        }

        /// <summary>Runs the action; an exception it throws is logged and reported, and the game goes on.</summary>
        public void Execute(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Logger.Error("Exception caught: " + e);
                ExceptionCaught.RaiseEvent(this, EventArgs.Empty);
            }
        }
    }
}
