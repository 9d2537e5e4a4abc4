using Lanvania.Interface.Framework;
using Lanvania.Interface.Static;

namespace Lanvania.Framework.ServerCommunication
{
    /// <summary>
    /// Who is logged in to the engine: a student while the session holds the engine's
    /// StartStudentResponse, under the session's student name.
    /// </summary>
    public class EngineAuthenticationInfo : IAuthenticationInfo
    {
        private readonly ISessionData _sessionData;

        public EngineAuthenticationInfo(ISessionData sessionData)
        {
            _sessionData = sessionData;
        }

        public bool IsStudentLoggedIn
        {
            get { return Persistent.SessionVariables.ContainsKey("StartStudentResponse"); }
        }

        public string LoggedInUser
        {
            get { return _sessionData.StudentName; }
        }
    }
}
