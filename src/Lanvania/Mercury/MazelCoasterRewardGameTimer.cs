namespace Lanvania.Mercury
{
    /// <summary>
    /// The Mazel Coaster's play time: the default reward game time.
    /// </summary>
    public class MazelCoasterRewardGameTimer : DefaultRewardGameTimer
    {
        public MazelCoasterRewardGameTimer(ITimerFactory timerFactory)
            : base(timerFactory)
        {
        }
    }
}
