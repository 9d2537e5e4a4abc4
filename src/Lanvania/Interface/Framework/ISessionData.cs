/*
 * Holds the current session's values as settable properties: student, activity, data set, product,
 * passes, printing, review origin, session id and last next-activity time. Media server and
 * end-of-session info are read-only.
 */
using System;
using Lanvania.Interface.Enum;

namespace Lanvania.Interface.Framework
{
    public interface ISessionData
    {
        string StudentName { get; set; }
        string Activity { get; set; }
        int DataSetNum { get; set; }
        Product Product { get; set; }
        int TimesThrough { get; set; }
        bool PrintingEnabled { get; set; }
        MediaServerInfo MediaServerInfo { get; }
        EndOfSessionInfo EndOfSessionInfo { get; }
        bool FromReviewMenu { get; set; }
        Guid SessionId { get; set; }
        DateTime LastGetNextActivityTime { get; set; }
        void Reset();
    }
}
