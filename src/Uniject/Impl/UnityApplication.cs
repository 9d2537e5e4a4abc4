/*
 * Answers platform and environment queries by reading the engine's Application and SystemInfo on
 * every access, so nothing is cached. Only CachingMode depends on stored preferences.
 */
using System;
using System.IO;
using Lanvania.Interface.Enum;
using Lanvania.Interface.Framework;
using UnityEngine;
using NetworkReachability = Lanvania.Interface.Enum.NetworkReachability;

namespace Uniject.Impl
{
    /// <summary>
    /// <see cref="IApplication"/> over the engine's Application; the caching mode comes from the
    /// "CachingMode" preference.
    /// </summary>
    public class UnityApplication : IApplication
    {
        private readonly IPreferences _preferences;

        public UnityApplication(IPreferences preferences)
        {
            _preferences = preferences;
        }

        public bool IsWebPlayer { get { return Application.isWebPlayer; } }
        public bool IsWebGL { get { return Application.platform == RuntimePlatform.WebGLPlayer; } }
        public bool IsIPad { get { return Application.platform == RuntimePlatform.IPhonePlayer; } }
        public bool IsAndroid { get { return Application.platform == RuntimePlatform.Android; } }
        /// <summary>
        /// A Chromebook is detected as an Android build whose operating-system string contains
        /// "Chrome", with case ignored.
        /// </summary>
        public bool IsChromeBook { get { return IsAndroid && SystemInfo.operatingSystem.IndexOf("Chrome", StringComparison.OrdinalIgnoreCase) >= 0; } }
        /// <summary>
        /// Relies on the engine's Windows Store player values forming one contiguous range from x86
        /// to ARM.
        /// </summary>
        public bool IsMetro { get { return Application.platform >= RuntimePlatform.WSAPlayerX86 && Application.platform <= RuntimePlatform.WSAPlayerARM; } }
        public bool IsEditor { get { return Application.isEditor; } }
        public bool IsStandaloneWindows { get { return Application.platform == RuntimePlatform.WindowsPlayer; } }
        public bool IsStandaloneOSX { get { return Application.platform == RuntimePlatform.OSXPlayer; } }

        /// <summary>A Mac App Store build carries the store's receipt in its bundle.</summary>
        public bool IsMacAppstoreRelease()
        {
            // The receipt is looked for under the data path, inside the application bundle.
            return IsStandaloneOSX && File.Exists(Path.Combine(Application.dataPath, "_MASReceipt/receipt"));
        }

        /// <summary>A page loaded over https can only reach servers over https.</summary>
        public bool ForceHttps
        {
            // AbsoluteUrl turns a missing URL into an empty string, so builds without a page URL
            // never force https.
            get { return AbsoluteUrl.StartsWith("https:", StringComparison.OrdinalIgnoreCase); }
        }

        public CachingMode CachingMode
        {
            get
            {
                CachingMode mode;
                // A missing or unrecognised preference falls back to Enabled. The stored text must
                // match a member name exactly, case included, and a numeric string also parses,
                // even to an undefined value.
                return Enum.TryParse(_preferences.GetString("CachingMode"), out mode) ? mode : CachingMode.Enabled;
            }
        }

        public NetworkReachability InternetReachability
        {
            // The cast goes through int and relies on both enums numbering their values alike.
            get { return (NetworkReachability)(int)Application.internetReachability; }
        }

        public string PersistentDataPath { get { return Application.persistentDataPath; } }
        /// <summary>
        /// A null from the engine becomes an empty string, so callers can use string methods
        /// without a null check.
        /// </summary>
        public string AbsoluteUrl { get { return Application.absoluteURL ?? string.Empty; } }
        public string SrcValue { get { return Application.srcValue ?? string.Empty; } }
    }
}
