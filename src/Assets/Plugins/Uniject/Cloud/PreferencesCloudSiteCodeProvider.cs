/*
 * Reads and writes the cloud site code straight through to the CloudSiteCode preference, with no
 * cached copy, so a change is seen by the next read.
 */
using Lanvania.Interface.Framework;

namespace Assets.Plugins.Uniject.Cloud
{
    /// <summary>
    /// Keeps the cloud site code in the CloudSiteCode preference.
    /// </summary>
    public class PreferencesCloudSiteCodeProvider : ICloudSiteCodeProvider
    {
        private readonly IPreferences _preferences;

        public PreferencesCloudSiteCodeProvider(IPreferences preferences)
        {
            _preferences = preferences;
        }

        public string SiteCode
        {
            get { return _preferences.GetString("CloudSiteCode"); }
            set { _preferences.SetString("CloudSiteCode", value); }
        }
    }
}
