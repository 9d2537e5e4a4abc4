using System;

namespace Lanvania.Interface.Framework
{
    /// <summary>
    /// Tells the server the session is alive; the first beat carries product, start time and
    /// prescribed seconds, the last one the ending status and end time.
    /// </summary>
    public interface IHeartbeat
    {
        void SendHeartbeat(int elapsedSeconds, SessionEndingStatus? status = null, DateTime startTime = default(DateTime),
                           DateTime endTime = default(DateTime), string product = null, int prescribedSeconds = 0);
    }
}
