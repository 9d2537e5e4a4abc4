using Lanvania.Framework.ServerCommunication;
using Lanvania.Interface.Framework;

namespace Lanvania.Framework
{
    /// <summary>
    /// The cloud is used when the CloudSiteCode preference names a site ("abc" or "abc@qa"; a bare
    /// environment such as "@qa" names none).
    /// </summary>
    public class CloudDetector : ICloudDetector
    {
        private readonly IPreferences _preferences;

        public CloudDetector(IPreferences preferences)
        {
            _preferences = preferences;
        }

        public bool UseCloud
        {
            get { return !string.IsNullOrEmpty(SiteCodeInfo.Parse(_preferences.GetString("CloudSiteCode")).SiteCode); }
        }
    }
}
