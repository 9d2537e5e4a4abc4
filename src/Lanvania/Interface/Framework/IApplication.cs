/*
 * Reports the platform and build the game runs on through separate flags. Also supplies
 * application-wide values: caching mode, network reachability, persistent data path, the absolute
 * URL and a src value.
 */
using Lanvania.Interface.Enum;

namespace Lanvania.Interface.Framework
{
    /// <summary>
    /// The platform the game runs on and its application-wide settings.
    /// </summary>
    public interface IApplication
    {
        bool IsWebPlayer { get; }
        bool IsWebGL { get; }
        bool IsIPad { get; }
        bool IsAndroid { get; }
        bool IsChromeBook { get; }
        bool IsMetro { get; }
        bool IsEditor { get; }
        bool IsStandaloneWindows { get; }
        bool IsStandaloneOSX { get; }
        /// <summary>
        /// A method rather than a property, unlike the other platform checks.
        /// </summary>
        bool IsMacAppstoreRelease();
        bool ForceHttps { get; }
        CachingMode CachingMode { get; }
        NetworkReachability InternetReachability { get; }
        string PersistentDataPath { get; }
        string AbsoluteUrl { get; }
        string SrcValue { get; }
    }
}
