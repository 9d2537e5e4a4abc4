/*
 * Holds the state of one session: the student, activity, data set, product, pass count and flags.
 * It also holds media server and end-of-session info objects, which are created once in the
 * constructor and cannot be replaced from outside.
 */
using System;
using Lanvania.Interface.Enum;
using Lanvania.Interface.Framework;

namespace Lanvania.Framework.ServerCommunication
{
    public class SessionData : ISessionData
    {
        public SessionData()
        {
            MediaServerInfo = new MediaServerInfo();
            EndOfSessionInfo = new EndOfSessionInfo();
        }

        public string StudentName { get; set; }
        public string Activity { get; set; }
        public int DataSetNum { get; set; }
        public Product Product { get; set; }
        public int TimesThrough { get; set; }
        public bool PrintingEnabled { get; set; }

        public MediaServerInfo MediaServerInfo { get; private set; }
        public EndOfSessionInfo EndOfSessionInfo { get; private set; }

        public bool FromReviewMenu { get; set; }

        public Guid SessionId { get; set; }

        public DateTime LastGetNextActivityTime { get; set; }

        /// <summary>
        /// The two info objects are reset in place rather than replaced, so references held
        /// elsewhere stay valid. SessionId is left unchanged here; SessionTimes.SessionStarted
        /// assigns a new one.
        /// </summary>
        public void Reset()
        {
            StudentName = null;
            Activity = null;
            DataSetNum = 0;
            Product = Product.NotConfigured;
            TimesThrough = 0;
            PrintingEnabled = false;
            MediaServerInfo.Reset();
            EndOfSessionInfo.Reset();
            FromReviewMenu = false;
            LastGetNextActivityTime = default(DateTime);
        }
    }
}
