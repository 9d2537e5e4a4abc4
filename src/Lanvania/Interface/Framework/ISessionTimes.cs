/*
 * Tracks session and activity time. Start and end calls mark each period, pause time can be added,
 * and flags say whether to start the next activity or end the current one by force.
 */
using System;

namespace Lanvania.Interface.Framework
{
    public interface ISessionTimes
    {
        TimeSpan SessionPrescribedTime { get; set; }
        TimeSpan SessionElapsedTime { get; }
        TimeSpan ActivityElapsedTime { get; }
        bool ShouldStartNextActivity { get; }
        bool ShouldForcefullyEndCurrentActivity { get; }
        void AddPauseTime(TimeSpan timespan);
        void SessionStarted(bool shouldSendHeartbeat);
        void SessionEnded(SessionEndingStatus? status = null);
        void ActivityStarted();
        void ActivityEnded();
    }
}
