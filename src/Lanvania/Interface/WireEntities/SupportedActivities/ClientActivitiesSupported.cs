using System.Collections.Generic;

namespace Lanvania.Interface.WireEntities.SupportedActivities
{
    /// <summary>
    /// The activities and data sets this client can run, with a hash of them so a server can see
    /// whether the list changed without reading it.
    /// </summary>
    public class ClientActivitiesSupported
    {
        public List<SupportedActivity> SupportedActivities { get; set; }

        /// <summary>
        /// FNV-1a over each activity name and its data set numbers, so it is the same on every run
        /// for the same list; never 0.
        /// </summary>
        public int ClientActivitySupport
        {
            get
            {
                unchecked
                {
                    uint hash = 2166136261;
                    foreach (var activity in SupportedActivities ?? new List<SupportedActivity>())
                    {
                        var text = activity.Activity + ":" + string.Join(",", activity.SupportedDataSetNums ?? new int[0]) + ";";
                        foreach (var c in text)
                        {
                            hash = (hash ^ c) * 16777619;
                        }
                    }
                    return hash == 0 ? 1 : (int) hash;
                }
            }
        }
    }
}
