/*
 * Handles an absolute URL by reading its "token" query value, decoding it from base64 into the
 * teacher session data, and then asking the activity loader for the "Initial" activity. A URL that
 * is malformed, has no token or has an empty one returns quietly and changes nothing.
 */
using System;
using Lanvania.Common.Web;
using Lanvania.Interface.Framework;

namespace Lanvania.Framework.ServerCommunication
{
    /// <summary>
    /// A URL carrying a teacher's login token ("?token=&lt;base64&gt;") keeps the token for the
    /// session and starts the login; other URLs are left to the other handlers.
    /// </summary>
    public class TokenLoginURLParser : IUrlHandler
    {
        private readonly ITeacherSessionData _teacherSessionData;
        private readonly IActivityLoader _activityLoader;
        private readonly ILogger _logger;

        public TokenLoginURLParser(ITeacherSessionData teacherSessionData, IActivityLoader activityLoader, ILogger logger)
        {
            _teacherSessionData = teacherSessionData;
            _activityLoader = activityLoader;
            _logger = logger;
        }

        public void HandleUrl(string url)
        {
            if (!Uri.IsWellFormedUriString(url, UriKind.Absolute))
            {
                return;
            }
            string token;
            // TryGetValue fails when the key is missing, and an empty value such as "?token=" is
            // rejected too.
            if (!HttpUtility.ParseQueryString(new Uri(url).Query).TryGetValue("token", out token) || string.IsNullOrEmpty(token))
            {
                return;
            }
            try
            {
                // Token is assigned only after decoding succeeds, so a bad token leaves any
                // earlier token in place and no login starts.
                _teacherSessionData.Token = Convert.FromBase64String(token);
            }
            catch (FormatException)
            {
                _logger.Info("Ignoring a login token that is not base64.");
                return;
            }
            _logger.Debug("Logging in with the token from the url.");
            // Reached only once a decoded token is in the session data.
            _activityLoader.GetNextActivity("Initial", 0);
        }
    }
}
