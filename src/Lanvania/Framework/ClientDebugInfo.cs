/*
 * Builds the troubleshooting text from two stored preferences, the engine address and the device
 * identifier, one per line.
 */
using Lanvania.Interface.Framework;

namespace Lanvania.Framework
{
    /// <summary>
    /// The client's technical details for the troubleshooting screens.
    /// </summary>
    public class ClientDebugInfo : ITroubleshootingInfo
    {
        private readonly IPreferences _preferences;

        public ClientDebugInfo(IPreferences preferences)
        {
            _preferences = preferences;
        }

        public string Info
        {
            get
            {
                // Both values are read again on every access, so the text follows later preference
                // changes.
                return "Engine: " + _preferences.GetString("EngineAddress") + "\nDevice: " + _preferences.GetString("DeviceIdentifier");
            }
        }
    }
}
