using System.Collections.Generic;

namespace Lanvania.Interface.Static
{
    /// <summary>
    /// An activity waiting in the queue to run.
    /// </summary>
    public class ActivityInstance
    {
        public string Activity { get; set; }
        public int Dataset { get; set; }
        public Dictionary<string, string> ActivitySpecificData { get; set; }
    }
}
