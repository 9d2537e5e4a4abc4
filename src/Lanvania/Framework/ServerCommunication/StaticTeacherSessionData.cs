/*
 * Exposes one TeacherSessionData held in a static field and created on first access. Every
 * StaticTeacherSessionData therefore reads, writes and resets the same process-wide token and
 * force-login flag.
 */
using Lanvania.Interface.Framework;

namespace Lanvania.Framework.ServerCommunication
{
    public class StaticTeacherSessionData : ITeacherSessionData
    {
        /// <summary>
        /// Static, so all instances share it; it stays null until Instance is first read.
        /// </summary>
        private static TeacherSessionData _data;
        private TeacherSessionData Instance
        {
            get
            {
                if (_data == null)
                {
                    _data = new TeacherSessionData();
                }
                return _data;
            }
        }
        public byte[] Token
        {
            get { return Instance.Token; }
            set { Instance.Token = value; }
        }

        public bool ForceLogin
        {
            get { return Instance.ForceLogin; }
            set { Instance.ForceLogin = value; }
        }

        public void Reset()
        {
            Instance.Reset();
        }
    }
}
