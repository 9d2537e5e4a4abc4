using System;
using Lanvania.Common.Extensions;

namespace Lanvania.Mercury
{
    /// <summary>
    /// A reward game's time: it warns WARNING_TIME seconds before PLAY_TIME seconds of game time have passed, then runs
    /// out. Game time stops while the game is paused.
    /// </summary>
    public class DefaultRewardGameTimer : IRewardGameTimer
    {
        private const float PLAY_TIME = 300f;
        private const float WARNING_TIME = 30f;

        private readonly ITimer _warningTimer;
        private readonly ITimer _outOfTimeTimer;

        public DefaultRewardGameTimer(ITimerFactory timerFactory)
        {
            _warningTimer = timerFactory.Create(() => Warning.RaiseAction(), PLAY_TIME - WARNING_TIME, false, true);
            _outOfTimeTimer = timerFactory.Create(() => OutOfTime.RaiseAction(), PLAY_TIME, false, true);
        }

        public event Action Warning;

        public event Action OutOfTime;

        public void Pause()
        {
            _warningTimer.Dispose();
            _outOfTimeTimer.Dispose();
        }
    }
}
