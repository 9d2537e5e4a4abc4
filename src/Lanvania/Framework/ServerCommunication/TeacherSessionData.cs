/*
 * Holds the teacher's login token and force-login flag; Reset clears the token to null and the
 * flag to false.
 */
using Lanvania.Interface.Framework;

namespace Lanvania.Framework.ServerCommunication
{
    public class TeacherSessionData : ITeacherSessionData
    {
        public byte[] Token { get; set; }
        public bool ForceLogin { get; set; }

        public void Reset()
        {
            Token = null;
            ForceLogin = false;
        }
    }
}
