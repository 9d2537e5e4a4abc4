using System;
using Lanvania.Mercury;

namespace Lanvania.Interface.Factory
{
    /// <summary>
    /// Timers of the activity, on the game's scaled clock.
    /// </summary>
    public interface IActivityTimerFactory
    {
        ITimer Create(Action callback, float seconds, bool repeat);
    }
}
