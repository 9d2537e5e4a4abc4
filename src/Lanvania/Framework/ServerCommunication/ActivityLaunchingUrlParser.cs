/*
 * Reads an activity name and an optional data set number from an absolute URL's query, then asks
 * the activity loader for that activity.
 */
using System;
using Lanvania.Common.Web;
using Lanvania.Interface.Framework;

namespace Lanvania.Framework.ServerCommunication
{
    /// <summary>
    /// A URL naming an activity ("?activity=Booster&amp;dataset=2") starts that activity; other URLs
    /// are left to the other handlers.
    /// </summary>
    public class ActivityLaunchingUrlParser : IUrlHandler
    {
        private readonly IActivityLoader _activityLoader;
        private readonly ILogger _logger;

        public ActivityLaunchingUrlParser(IActivityLoader activityLoader, ILogger logger)
        {
            _activityLoader = activityLoader;
            _logger = logger;
        }

        public void HandleUrl(string url)
        {
            // Relative or malformed strings are ignored without logging.
            if (!Uri.IsWellFormedUriString(url, UriKind.Absolute))
            {
                return;
            }
            var query = HttpUtility.ParseQueryString(new Uri(url).Query);
            string activity;
            // A missing or empty activity leaves the URL to the other handlers.
            if (!query.TryGetValue("activity", out activity) || string.IsNullOrEmpty(activity))
            {
                return;
            }
            string dataSetText;
            int dataSet;
            query.TryGetValue("dataset", out dataSetText);
            // A missing or non-numeric dataset gives 0: "dataset=x" launches data set 0.
            int.TryParse(dataSetText, out dataSet);
            _logger.InfoFormat("Launching activity {0}, data set {1}, from the url.", activity, dataSet);
            // The name goes to the loader exactly as written, unchecked.
            _activityLoader.GetNextActivity(activity, dataSet);
        }
    }
}
