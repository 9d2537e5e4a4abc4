/*
 * One repeating timer, made at construction, drives TimedOut, and nothing else needs to be called.
 */
using System;
using Lanvania.Interface.Manager;
using Lanvania.Mercury;

namespace Lanvania.Activities
{
    /// <summary>
    /// Raises TimedOut every time-out period (paused with the game).
    /// </summary>
    public class TimeOutManager : ITimeOutManager
    {
        public const float TimeOutSeconds = 30f;

        private readonly ITimer _timer;

        public TimeOutManager(ITimerFactory timerFactory)
        {
            // TimedOut is read when the timer fires, so subscribers added later are still called;
            // with none, nothing happens.
            _timer = timerFactory.Create(() => { if (TimedOut != null) TimedOut(this, EventArgs.Empty); }, TimeOutSeconds, true, true);
        }

        public event EventHandler TimedOut;
    }
}
