/*
 * Configures analytics when the GameObject starts. It reads the optional Version and Mode text
 * assets from Resources and chooses either the test or the production tracking identity. It writes
 * the version, name and tracking ID into the static settings on Analytics, and only then adds the
 * Analytics component.
 */
using UnityEngine;

    public class AnalyticsContainer : MonoBehaviour
    {
        private const string GoogleAnalyticsProductionId = "UA-0000000-2";
        private const string GoogleAnalyticsTestId = "UA-0000000-1";
        private const string GoogleAnalyticsProductionName = "Unity Client (Production)";
        private const string GoogleAnalyticsTestName = "Unity Client (Test)";

        private const string DevVersion = "1.0.42"; //useful to lock down number to prevent prod version (if for some reason we couldn't get the version number) from going through google analytics
        private const string Production = "Production";

        public AnalyticsContainer()
        {
        }
        public void Start()
        {
            string trackingId = GoogleAnalyticsTestId;
            string appName = GoogleAnalyticsTestName;

            string thisversion = GetTextAsset("Version");

            // A missing or empty Version asset falls back to DevVersion, and that value in turn
            // keeps the test identity below.
            if (string.IsNullOrEmpty(thisversion))
            {
                thisversion = DevVersion;
            }

            bool isProd = false;
            string mode = GetTextAsset("Mode");
            // Contains matches Production anywhere in the text, so a value such as "Production\n"
            // still counts.
            if (!string.IsNullOrEmpty(mode) && mode.Contains(Production))
            {
                isProd = true;
            }

            // Both checks must pass: Version "2.3.0" with Mode "Production" selects production,
            // but Version "1.0.42" or a missing Mode keeps the test values.
            if (thisversion != DevVersion && isProd)
            {
                trackingId = GoogleAnalyticsProductionId;
                appName = GoogleAnalyticsProductionName;
            }

            Analytics.appVersion = thisversion;
            Analytics.appName = appName;
            Analytics.trackingID = trackingId;

            gameObject.AddComponent<Analytics>();
        }


        /// <summary>
        /// Returns the asset's text, or null when nothing loads at the path or the loaded asset is
        /// not a TextAsset.
        /// </summary>
        private string GetTextAsset(string path)
        {
            string result = null;

            if (Resources.Load(path) is TextAsset assetInfo)
            {
                result = assetInfo.text;
            }

            return result;
        }
    }
