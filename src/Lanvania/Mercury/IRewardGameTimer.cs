using System;

namespace Lanvania.Mercury
{
    /// <summary>
    /// The clock of a reward game: it warns before the time is up, then runs out.
    /// </summary>
    public interface IRewardGameTimer
    {
        event Action Warning;

        event Action OutOfTime;

        /// <summary>Stops the clock for good: it neither warns nor runs out.</summary>
        void Pause();
    }
}
