/*
 * Static storage that lasts for the whole process, so its values survive any scene change. The
 * static constructor fills the defaults before first use; the counters start at zero and the
 * collections start empty.
 */
using System.Collections.Generic;

namespace Lanvania.Interface.Static
{
    /// <summary>
    /// State kept across scene loads: the activity to run next and the session's variables.
    /// </summary>
    public static class Persistent
    {
        static Persistent()
        {
            // Every property has a public setter, so any caller can swap a collection for another
            // one or for null.
            NextActivity = "Initial";
            ActivitySpecific = new Dictionary<string, string>();
            QueuedActivites = new Queue<ActivityInstance>();
            SessionVariables = new Dictionary<string, object>();
        }

        public static string NextActivity { get; set; }
        public static int DataSet { get; set; }
        public static int TimesThrough { get; set; }
        public static Dictionary<string, string> ActivitySpecific { get; set; }
        public static Queue<ActivityInstance> QueuedActivites { get; set; }
        public static Dictionary<string, object> SessionVariables { get; set; }
    }
}
