using Lanvania.Interface.Framework;

namespace Assets.Plugins.Uniject.Cloud
{
    /// <summary>
    /// The OAuth client id, from the CloudClientId preference or else the game's own; the secret
    /// from CloudClientSecret, null when that is not set.
    /// </summary>
    public class CloudClientIdProvider : ICloudClientIdProvider
    {
        private readonly IPreferences _preferences;

        public CloudClientIdProvider(IPreferences preferences)
        {
            _preferences = preferences;
        }

        public string Id
        {
            get { return _preferences.HasKey("CloudClientId") ? _preferences.GetString("CloudClientId") : "LanvaniaClient"; }
        }

        public string Secret
        {
            get { return _preferences.HasKey("CloudClientSecret") ? _preferences.GetString("CloudClientSecret") : null; }
        }
    }
}
