using Lanvania.Interface.Framework;

namespace Lanvania.Framework.ServerCommunication
{
    /// <summary>
    /// Answers from the engine's login, or in the cloud from the OAuth token (logged in while it
    /// holds an access token), as the cloud detector says at each call.
    /// </summary>
    public class EngineOrCloudAuthenticationInfoSwitcher : IAuthenticationInfo
    {
        private readonly ICloudDetector _cloudDetector;
        private readonly EngineAuthenticationInfo _engineAuthenticationInfo;
        private readonly IOAuthTokenInfo _oAuthTokenInfo;

        public EngineOrCloudAuthenticationInfoSwitcher(ICloudDetector cloudDetector, EngineAuthenticationInfo engineAuthenticationInfo, IOAuthTokenInfo oAuthTokenInfo)
        {
            _cloudDetector = cloudDetector;
            _engineAuthenticationInfo = engineAuthenticationInfo;
            _oAuthTokenInfo = oAuthTokenInfo;
        }

        public bool IsStudentLoggedIn
        {
            get { return _cloudDetector.UseCloud ? !string.IsNullOrEmpty(_oAuthTokenInfo.AccessToken) : _engineAuthenticationInfo.IsStudentLoggedIn; }
        }

        public string LoggedInUser
        {
            get { return _cloudDetector.UseCloud ? _oAuthTokenInfo.UserName : _engineAuthenticationInfo.LoggedInUser; }
        }
    }
}
