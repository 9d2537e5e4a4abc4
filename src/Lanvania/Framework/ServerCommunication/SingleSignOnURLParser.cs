/*
 * Turns an incoming single sign-on URL into a login. HandleUrl first checks that the URL is a
 * well-formed absolute URI. It then reads the responsedetails, signature and role query values and
 * goes on only when signature and response details are both non-empty. If someone is already
 * logged in, it terminates the server session and runs the rest from that task's continuation;
 * otherwise it continues at once. SetDetailsAndBeginLogin writes the engine settings from the URL
 * into preferences and stores token, signature and login type in the shared login details object.
 * Only then does it ask the activity loader for the initial activity, so the login uses the new
 * settings.
 */
using System.Collections.Generic;
using Lanvania.Common.Tasks;
using Lanvania.Common.Web;
using Lanvania.Framework.Utility;
using Lanvania.Interface.Enum;
using Lanvania.Interface.Framework;
using Lanvania.Interface.Primitives;
using Uniject;
using System;
namespace Lanvania.Framework.ServerCommunication
{
    public class SingleSignOnURLParser : IUrlHandler
    {
        private readonly ILogger _logger;
        private readonly IServerCommunication _serverCommunication;
        private readonly IAuthenticationInfo _authenticationInfo;
        private readonly ISingleSignOnLoginDetails _singleSignOn;
        private readonly IPreferences _preferences;
        private readonly IActivityLoader _activityLoader;
        private readonly ISessionData _sessionData;

        public SingleSignOnURLParser(IActivityLoader activityLoader, ILogger logger, IServerCommunication serverCommunication, IAuthenticationInfo authenticationInfo, ISingleSignOnLoginDetails singleSignOn,
         IPreferences preferences, ISessionData sessionData)
        {
            _logger = logger;
            _serverCommunication = serverCommunication;
            _authenticationInfo = authenticationInfo;
            _singleSignOn = singleSignOn;
            _preferences = preferences;
            _activityLoader = activityLoader;
            _sessionData = sessionData;
        }

        public void HandleUrl(string url)
        {
            _logger.Debug("Parsing url: " + RedactQuery(url));
 
            if (!IsUrlValid(url))
            {
                _logger.Info("Invalid url passed to be parsed for sso login: " + RedactQuery(url));
                return;    
            }
            string responseDetails;
            string signature;
            string role;

            _logger.Debug("Getting response details");
            ParseUrlForSsoDetails(url, out responseDetails, out signature, out role);
            // Redact hides values but passes null or empty ones through unchanged, so the log
            // shows which parts were missing; role is logged as it stands.
            _logger.Debug(string.Format("Response details found: {0},{1},{2} ", Redact(responseDetails), Redact(signature), role));

            
            if (SsoDetailsAreValid(signature, responseDetails)) //we assume that all the details needed are available. if the server does not they will have to handle the situation.
            {
                // if we have a loggedin user, lets logout first (from the server of the old settings) and finish that before processing the login.
                if (_authenticationInfo.LoggedInUser != null ||_authenticationInfo.IsStudentLoggedIn)
                {
                    _logger.Debug("User is logged in logging out.");
                    // The continuation runs only when termination ran to completion; if
                    // termination faults or is cancelled, the login is never started for this URL.
                    _serverCommunication.TerminateSession(SessionEndingStatus.LoggedOut)
                        .ContinueWith(task =>
                        {
                            _logger.Debug("logout successful.");
                            SetDetailsAndBeginLogin(url, responseDetails, signature, role);

                        }, TaskContinuationOptions.OnlyOnRanToCompletion);
                }
                else
                {
                    SetDetailsAndBeginLogin(url, responseDetails, signature, role);
                }
            }
            else
            {
                _logger.Info("Ignoring Single sign on request since it is missing either the signature or the token.");
            }
        }

        /// <summary>
        /// Order matters here: preferences and the stored login details must be in place before
        /// BeginLogin loads the initial activity.
        /// </summary>
        private void SetDetailsAndBeginLogin(string url, string responseDetails, string signature, string role)
        {
            _logger.Debug("setting engine preferences.");
            SetEnginePrefences(url);
            _logger.Debug("finished setting engine preferneces.");

            _logger.Debug("Persisting single sign on details.");
            PersistSingleSignOnDetails(responseDetails, signature, role);
            _logger.Debug("Finsihed Persisting single sign on details.");

            BeginLogin();
        }

        public void BeginLogin()
        {
            _logger.Debug("Initaiating sso login.");
            _activityLoader.GetNextActivity("Initial", 0);
            _logger.Debug("Finished getting next activity.");
        }

        public void PersistSingleSignOnDetails(string responseDetails, string signature, string role)
        {
            _singleSignOn.LoginType = StringToLoginType(role);
            _singleSignOn.Signature = signature;
            _singleSignOn.Token = responseDetails;
        }
       
        /// <summary>
        /// Matching ignores surrounding whitespace and case, so " Teacher " becomes "teacher" and
        /// maps to User, just like "user". Null, empty or any other value gives Default.
        /// </summary>
        public LoginType StringToLoginType(string loginType)
        {
            if (string.IsNullOrEmpty(loginType))
                return LoginType.Default;

            loginType = loginType.Trim().ToLower();

            if (loginType == "user" || loginType == "teacher")
                return LoginType.User;
            if (loginType == "student")
                return LoginType.Student;

            return LoginType.Default;
        }
        /// <summary>
        /// Null or empty input throws ArgumentException rather than returning false; any other
        /// string is valid only when it parses as an absolute URI.
        /// </summary>
        public bool IsUrlValid(string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                throw new ArgumentException("url cannot be empty or null.", "url");
            }
            if (!Uri.IsWellFormedUriString(url, UriKind.Absolute))
            {
                _logger.DebugFormat("Ignoring URL: '{0}' because it is not well formed.", RedactQuery(url));
                return false;
            }
            return true;
            
        }
        /// <summary>
        /// Role is not checked, so a URL without a role still passes and the role later maps to
        /// LoginType.Default.
        /// </summary>
        public bool SsoDetailsAreValid(string signature, string token)
        {
            _logger.Info("validating response details with result: " + (!string.IsNullOrEmpty(signature) && !string.IsNullOrEmpty(token)));
            return !string.IsNullOrEmpty(signature) && !string.IsNullOrEmpty(token);
        }

        /// <summary>
        /// Values are looked up by the lowercase key names shown. A missing key leaves its out
        /// value null, and SsoDetailsAreValid then treats that value as absent.
        /// </summary>
        public void ParseUrlForSsoDetails(string url, out string responseDetails, out string signature, out string role)
        {
            var queryParams = HttpUtility.ParseQueryString(new Uri(url).Query);

            queryParams.TryGetValue("responsedetails", out responseDetails);
            queryParams.TryGetValue("signature", out signature);
            queryParams.TryGetValue("role", out role);
        }

        /// <summary>
        /// Each setting is written only when its key is present, so settings missing from the URL
        /// keep their stored values.
        /// </summary>
        public void SetEnginePrefences(string url)
        {
            _logger.Debug("getting query parameters");
            Dictionary<string, string> queryParams = HttpUtility.ParseQueryString(new Uri(url).Query);
            _logger.Info("finished getting query parameters");

            _logger.Debug("getting engine address");
            string engineAddress = null;
            if (queryParams.TryGetValue("engineaddress", out engineAddress))
            {
                _preferences.SetString("EngineAddress",
                engineAddress.ToLower().Replace("http://", string.Empty).Replace("https://", string.Empty)); // remove and protocols.
            }
            _logger.Debug("finished getting engine address");

            _logger.Debug("getting https enabled");
            string enableHttps = null;
            if (queryParams.TryGetValue("enablehttps", out enableHttps))
            {
                bool isHttps;
                // bool.TryParse leaves isHttps false for text it cannot parse, such as "yes", so a
                // present but unrecognised value still stores false.
                bool.TryParse(enableHttps, out isHttps);
                _preferences.SetBoolean("EnableHttps", isHttps);
            }
            _logger.Debug("finished getting https enabled");

            _logger.Debug("getting sitecode");
            string siteCode = null;
            if (queryParams.TryGetValue("sitecode", out siteCode))
            {
                // An empty sitecode is ignored, and the stored site code and session data stay as
                // they were.
                if (!string.IsNullOrEmpty(siteCode))
                {
                    _preferences.SetString("CloudSiteCode", siteCode);
                    _sessionData.Reset();//the engine geather sitecode can be null if the engine is used to provision. we need to get the cloud settings.
                }
            }
            _logger.Debug("finsihed getting sitecode");
        }

        /// <summary>
        /// Null and empty values pass through unchanged; any other value becomes "***".
        /// </summary>
        private static string Redact(string value)
        {
            return string.IsNullOrEmpty(value) ? value : "***";
        }

        private static string RedactQuery(string url)
        {
            if (string.IsNullOrEmpty(url))
                return url;

            // Everything from the first '?' onward is replaced, so the path is logged but no query
            // value is; a URL without '?' is logged whole.
            var queryStart = url.IndexOf('?');
            return queryStart < 0 ? url : url.Substring(0, queryStart) + "?***";
        }
    }
}
