using System;
using Lanvania.Interface.Framework;

namespace Assets.Plugins.Uniject.Cloud
{
    /// <summary>
    /// The cloud API's address comes from the CloudAddress preference (host[:port]); https when
    /// EnableHttps is set.
    /// </summary>
    public class CloudUrlProvider : ICloudUrlProvider
    {
        private readonly IPreferences _preferences;

        public CloudUrlProvider(IPreferences preferences)
        {
            _preferences = preferences;
        }

        public Uri ManagerApi
        {
            get { return new Uri((_preferences.GetBoolean("EnableHttps") ? "https://" : "http://") + _preferences.GetString("CloudAddress") + "/manager/"); }
        }
    }
}
