using System.Collections.Generic;

namespace Lanvania.Interface.Framework
{
    /// <summary>
    /// The preferences a settings bundle or the local settings file may set.
    /// </summary>
    public static class PreferenceKeys
    {
        public static readonly IEnumerable<string> AllKeys = new[]
        {
            "DebugLogging", "CachingMode", "EngineAddress", "CloudSiteCode", "EnableHttps", "SimpleSequenceEnabled",
            "HeartbeatInterval", "ProductFeature", "CloudAddress"
        };
    }
}
