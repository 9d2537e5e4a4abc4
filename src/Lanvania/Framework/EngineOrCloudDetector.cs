using Assets.Plugins.Uniject.Cloud;
using Lanvania.Common.Tasks;
using Lanvania.Framework.ServerCommunication;
using Lanvania.Interface.Framework;

namespace Lanvania.Framework
{
    /// <summary>
    /// Logs in to the cloud when the site code names a site, else to the engine at the
    /// EngineAddress preference; with neither there is nowhere to log in and the login fails.
    /// </summary>
    public class EngineOrCloudDetector : IServerLogin
    {
        private readonly EngineLoginAdapter _engineLogin;
        private readonly CloudLogin _cloudLogin;
        private readonly IPreferences _preferences;
        private readonly ICloudSiteCodeProvider _cloudSiteCodeProvider;

        public EngineOrCloudDetector(EngineLoginAdapter engineLogin, CloudLogin cloudLogin, IPreferences preferences, ICloudSiteCodeProvider cloudSiteCodeProvider)
        {
            _engineLogin = engineLogin;
            _cloudLogin = cloudLogin;
            _preferences = preferences;
            _cloudSiteCodeProvider = cloudSiteCodeProvider;
        }

        public Task<bool> Login(string userName, string password)
        {
            if (!string.IsNullOrEmpty(SiteCodeInfo.Parse(_cloudSiteCodeProvider.SiteCode).SiteCode))
            {
                return _cloudLogin.Login(userName, password);
            }
            if (!string.IsNullOrEmpty(_preferences.GetString("EngineAddress")))
            {
                return _engineLogin.Login(userName, password);
            }
            return Task.FromResult(false);
        }
    }
}
