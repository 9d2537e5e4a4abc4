using System;
using Lanvania.Interface.Factory;
using Lanvania.Mercury;

namespace Lanvania.Activities
{
    /// <summary>
    /// Timers of the activity, on the game's scaled clock: they stop while time is stopped.
    /// </summary>
    public class ActivityTimerFactory : IActivityTimerFactory
    {
        private readonly ITimerFactory _timerFactory;

        public ActivityTimerFactory(ITimerFactory timerFactory)
        {
            _timerFactory = timerFactory;
        }

        public ITimer Create(Action callback, float seconds, bool repeat)
        {
            return _timerFactory.Create(callback, seconds, repeat, true);
        }
    }
}
