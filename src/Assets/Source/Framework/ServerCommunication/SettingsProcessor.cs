/*
 * Applies client settings to preferences and session data. It first clears six override flags. If
 * a server communication was injected, it fetches a settings bundle from the server. Otherwise, or
 * after the server step whether or not it succeeded, it reads a local JSON file. Both sources go
 * through ProcessSettings, which writes recognised keys into preferences and rebuilds the media
 * server list from a "mediaservers" entry. The local file is applied last, so its values win where
 * keys overlap. The file name depends on the product feature, and Chromebook and web player builds
 * skip the local file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Lanvania.Common;
using Lanvania.Common.Tasks;
using Lanvania.Framework.ServerCommunication;
using Lanvania.Interface.Enum;
using Lanvania.Interface.Framework;
using Lanvania.Interface.Media;
using Lanvania.Interface.Primitives;
using Zenject;

namespace Assets.Source.Framework.ServerCommunication
{
    public class SettingsProcessor : ISettingsProcessor
    {
        /// <summary>
        /// The server communication is optional; when it is null, only the local settings file is
        /// applied.
        /// </summary>
        public SettingsProcessor([InjectOptional] IServerCommunication serverCommunication, IPreferences preferences, ISessionData sessionData, IDynamicDataProvider dynamicDataProvider,
                                 IMediaPathResolver mediaPathResolver, ILogger logger, IFile file, IApplication application, IProductFeatureInfo productFeatureInfo)
        {
            _serverCommunication = serverCommunication;
            _mediaPathResolver = mediaPathResolver;
            _logger = logger;
            _file = file;
            _application = application;
            _preferences = preferences;
            _sessionData = sessionData;
            _dynamicDataProvider = dynamicDataProvider;

            // EngineV30 reads "client_settings.json" and every other product feature reads the
            // Spanish-named file.
            _settingsFileName = productFeatureInfo.ProductFeature == ProductFeature.EngineV30 ? "client_settings.json" : "client_settings_espanol.json";
        }

        public Task GetAndProcessSettingsBundle()
        {
            // ProcessSettings sets key + "Override" to true for every key it sees, so clearing
            // these flags first means that, for these six keys, only settings present in this run
            // end up marked as overridden.
            _preferences.DeleteKey("DebugLoggingOverride");
            _preferences.DeleteKey("CachingModeOverride");
            _preferences.DeleteKey("EngineAddressOverride");
            _preferences.DeleteKey("CloudSiteCodeOverride");
            _preferences.DeleteKey("EnableHttpsOverride");
            _preferences.DeleteKey("SimpleSequenceEnabledOverride");

            if (_serverCommunication != null)
            {
                // The local file is read after the server's settings, so its values override
                // them; it is read after a failed fetch or processing too, whose fault the
                // returned task then carries.
                return _serverCommunication.GetSettingsBundle().ContinueWith(x =>
                {
                    // Reading x.Result rethrows a failed fetch inside this continuation, so the
                    // next continuation sees it as faulted.
                    ProcessSettings(x.Result);
                }).ContinueWith(x =>
                {
                    ReadLocalSettings();
                    if (x.IsFaulted) throw x.Exception;
                });
            }

            // Without a server connection, only the local file is applied and an already completed
            // task is returned.
            ReadLocalSettings();

            return Task.FromResult(true);
        }

        private void ReadLocalSettings()
        {
            // Chromebook and web player builds never read a local settings file.
            if (_application.IsChromeBook || _application.IsWebPlayer)
            {
                return;
            }
            var path = Path.Combine(_mediaPathResolver.DefaultLocalPath, _settingsFileName);
            if (_file.Exists(path))
            {
                var settings = _file.ReadAllText(path);
                _logger.Info("Local settings present in " + path + ": \n" + settings, false);

                _dynamicDataProvider.LoadJson(settings);
                // The parsed JSON must be a non-empty string-keyed dictionary; an absent or empty
                // parse leaves preferences untouched.
                if (_dynamicDataProvider.ParsedObjects != null && ((Dictionary<string, object>) _dynamicDataProvider.ParsedObjects).Any())
                {
                    // The parsed file is wrapped in a successful result so it passes the same
                    // checks as a server response.
                    ProcessSettings(new SettingsRequestResult(true){ Settings = _dynamicDataProvider.ParsedObjects });
                }
            }
        }

        private void ProcessSettings(SettingsRequestResult settingsRequestResult)
        {
            // Failed, null or empty results are ignored, so a failed server fetch changes nothing
            // here.
            if (!settingsRequestResult.Success || settingsRequestResult.Settings == null || !((Dictionary<string, object>)settingsRequestResult.Settings).Any())
            {
                return;
            }
            foreach (var setting in (Dictionary<string, object>)settingsRequestResult.Settings)
            {
                // The flag is set for every key, including keys not in PreferenceKeys.AllKeys and
                // values rejected below. For example, an unparseable "CachingMode" still gets
                // "CachingModeOverride" set to true.
                _preferences.SetBoolean(setting.Key + "Override", true);
                // Only listed keys are written, and the runtime type of the value picks the
                // setter. Values of any other type, such as a double or an array, are skipped.
                if (PreferenceKeys.AllKeys.Contains(setting.Key))
                {
                    _logger.Debug("We have a match on " + setting.Key + " for value " + setting.Value);
                    if (setting.Value is int)
                    {
                        _preferences.SetInt(setting.Key, (int)setting.Value);
                    } else if (setting.Value is bool)
                    {
                        _preferences.SetBoolean(setting.Key, (bool)setting.Value);
                    } else if (setting.Value is string)
                    {
                        // A CachingMode string is stored only if Enum.Parse accepts it as a
                        // CachingMode name or number; otherwise the entry is skipped without
                        // storing anything.
                        if ("CachingMode" == setting.Key)
                        {
                            try
                            {
                                Enum.Parse(typeof(CachingMode), (string)setting.Value);
                            }
                            catch
                            {
                                continue;
                            }
                        }
                        _preferences.SetString(setting.Key, (string) setting.Value);
                    }
                }
                // This match ignores case, unlike the AllKeys lookup above, so "MediaServers" and
                // "mediaservers" both qualify.
                if (setting.Key.ToLower() == "mediaservers")
                {
                    // The raw JSON value is converted into MediaServerObject entries by the
                    // dynamic data provider.
                    var mediaServerListing = _dynamicDataProvider.GetFromJson<MediaServerObject[]>(setting.Value);
                    if (mediaServerListing != null && mediaServerListing.Any())
                    {
                        // The old server list is cleared only when the new listing has entries, so
                        // an empty or unreadable listing keeps the previous servers.
                        _sessionData.MediaServerInfo.Reset();
                        foreach (var item in mediaServerListing)
                        {
                            if (item.Urls != null)
                            {
                                // Each URL becomes its own MediaServer that shares its entry's
                                // priority. For example, priority 1 with two URLs adds two servers
                                // with priority 1.
                                foreach (var url in item.Urls)
                                {
                                    var fixedUrl = url.EndsWith("/") ? url : url + "/";
                                    _sessionData.MediaServerInfo.MediaServers.Add(new MediaServer { Priority = item.Priority, Url = fixedUrl });
                                }
                            }
                        }
                    }
                }
            }
        }

        private readonly string _settingsFileName;
        private readonly IServerCommunication _serverCommunication;
        private readonly IMediaPathResolver _mediaPathResolver;
        private readonly ILogger _logger;
        private readonly IFile _file;
        private readonly IApplication _application;
        private readonly IPreferences _preferences;
        private readonly ISessionData _sessionData;
        private readonly IDynamicDataProvider _dynamicDataProvider;

        /// <summary>
        /// The shape of one "mediaservers" entry: a priority applied to each of its URLs.
        /// </summary>
        class MediaServerObject
        {
            public byte Priority { get; set; }
            public string[] Urls { get; set; }
        }
    }
}
