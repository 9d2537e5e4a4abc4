using System;

namespace Lanvania.Mercury
{
    /// <summary>
    /// Creates timers that call back on the main thread.
    /// </summary>
    public interface ITimerFactory
    {
        /// <summary>Calls <paramref name="callback"/> after <paramref name="interval"/> seconds (again every interval if repeating); a pauseable timer stops while the game is paused.</summary>
        ITimer Create(Action callback, float interval, bool repeat, bool pauseable);
    }
}
