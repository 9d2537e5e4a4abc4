/*
 * Wraps the engine's callback-style request in a task of bool. The task is true only when the
 * engine answered with a token, and in that case the response and the user name are stored before
 * the result is set.
 */
using Lanvania.Common.Tasks;
using Lanvania.Interface.Framework;
using Lanvania.Interface.Static;
using Lanvania.Services.RequestsAndResponses;

namespace Lanvania.Framework.ServerCommunication
{
    /// <summary>
    /// Starts a student's session at the engine; the engine's StartStudentResponse (with the
    /// session token) is kept in the session variables and the user name as the student's name.
    /// </summary>
    public class EngineLoginAdapter : IServerLogin
    {
        private readonly IEngineProxy _engineProxy;
        private readonly ISessionData _sessionData;
        private readonly ILogger _logger;

        public EngineLoginAdapter(IEngineProxy engineProxy, ISessionData sessionData, ILogger logger)
        {
            _engineProxy = engineProxy;
            _sessionData = sessionData;
            _logger = logger;
        }

        public Task<bool> Login(string userName, string password)
        {
            // The task is completed only from one of the two callbacks below.
            var tcs = new TaskCompletionSource<bool>();
            _engineProxy.ProcessRequest(new StartStudentRequest { UserName = userName, Password = password },
                responses =>
                {
                    var response = responses.Get<StartStudentResponse>();
                    // A response without a token counts as a failed login and stores nothing,
                    // leaving any earlier session values in place.
                    if (response != null && response.Token != null)
                    {
                        Persistent.SessionVariables["StartStudentResponse"] = response;
                        _sessionData.StudentName = userName;
                    }
                    // Set after the session values, so a caller that sees true finds them already
                    // stored.
                    tcs.SetResult(response != null && response.Token != null);
                },
                ex =>
                {
                    // Errors are logged at info level and turned into false, so a failure reaches
                    // the caller only as a false result.
                    _logger.InfoFormat("Engine login failed: {0}", ex.Message);
                    tcs.SetResult(false);
                });
            return tcs.Task;
        }
    }
}
