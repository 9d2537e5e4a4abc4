/*
 * Exposes a single process-wide SessionData through ISessionData. The backing object lives in a
 * static field and is created on first access, so every StaticSessionData instance reads and
 * writes the same values. Each property forwards to that shared object, and Reset resets it in
 * place rather than replacing it, so anything already holding its MediaServerInfo or
 * EndOfSessionInfo keeps seeing the current objects.
 */
using System;
using Lanvania.Interface.Enum;
using Lanvania.Interface.Framework;

namespace Lanvania.Framework.ServerCommunication
{
    public class StaticSessionData : ISessionData
    {
        /// <summary>
        /// Static, so it is shared by all instances.
        /// </summary>
        static SessionData _data;

        /// <summary>
        /// Created on first use of any member, so even Reset on a fresh instance works on a real
        /// object.
        /// </summary>
        SessionData Instance
        {
            get
            {
                if (_data == null)
                {
                    _data = new SessionData();
                }
                return _data;
            }
        }

        public string StudentName
        {
            get { return Instance.StudentName; }
            set { Instance.StudentName = value; }
        }

        public string Activity
        {
            get { return Instance.Activity; }
            set { Instance.Activity = value; }
        }

        public int DataSetNum
        {
            get { return Instance.DataSetNum; }
            set { Instance.DataSetNum = value; }
        }

        public Product Product
        {
            get { return Instance.Product; }
            set { Instance.Product = value; }
        }

        public int TimesThrough
        {
            get { return Instance.TimesThrough; }
            set { Instance.TimesThrough = value; }
        }

        public bool PrintingEnabled
        {
            get { return Instance.PrintingEnabled; }
            set { Instance.PrintingEnabled = value; }
        }

        /// <summary>
        /// There is no setter; changes go through the returned shared object.
        /// </summary>
        public MediaServerInfo MediaServerInfo
        {
            get { return Instance.MediaServerInfo; }
        }

        public EndOfSessionInfo EndOfSessionInfo
        {
            get { return Instance.EndOfSessionInfo; }
        }

        public bool FromReviewMenu
        {
            get { return Instance.FromReviewMenu; }
            set { Instance.FromReviewMenu = value; }
        }

        public Guid SessionId
        {
            get { return Instance.SessionId; }
            set { Instance.SessionId = value; }
        }

        public DateTime LastGetNextActivityTime
        {
            get { return Instance.LastGetNextActivityTime; }
            set { Instance.LastGetNextActivityTime = value; }
        }

        /// <summary>
        /// Resets the one shared SessionData, which affects every StaticSessionData instance.
        /// </summary>
        public void Reset()
        {
            Instance.Reset();
        }
    }
}
