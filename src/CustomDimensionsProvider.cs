/*
 * Adds custom dimensions to an analytics sink, using stored preferences and session data.
 * PopulateDimensions adds an engine-or-site-code dimension and a media-server dimension, and skips
 * each one whose value is null or empty.
 */
using Lanvania.Interface.Framework;
using Lanvania.Interface.Primitives;

public class CustomDimensionsProvider
    {
        public CustomDimensionsProvider(IAnalytics analytics, IPreferences preferences, ISessionData sessionData)
        {
            _analytics = analytics;
            _preferences = preferences;
            _sessionData = sessionData;
        }

        public void PopulateDimensions()
        {
            var serverOrSiteCode = GetServerOrSiteCode();

            if (!string.IsNullOrEmpty(serverOrSiteCode))
            {
                _analytics.AddDimension(AnalyticsDimension.EngineOrSiteCode, serverOrSiteCode);
            }

            var mediaServer = _sessionData.MediaServerInfo.BestMediaServer;

            if (!string.IsNullOrEmpty(mediaServer))
            {
                _analytics.AddDimension(AnalyticsDimension.MediaServer, mediaServer);
            }
        }

        /// <summary>
        /// Uses EngineAddress when it is set. Only a null or empty address falls back to
        /// CloudSiteCode, which may itself be empty and is then skipped by the caller.
        /// </summary>
        private string GetServerOrSiteCode()
        {
            var serverAddress = _preferences.GetString("EngineAddress");

            if (!string.IsNullOrEmpty(serverAddress))
            {
                return serverAddress;
            }

            return _preferences.GetString("CloudSiteCode");
        }

        /// <summary>
        /// Set once by the constructor and never reassigned.
        /// </summary>
        private readonly IAnalytics _analytics;
        private readonly IPreferences _preferences;
        private readonly ISessionData _sessionData;
    }
