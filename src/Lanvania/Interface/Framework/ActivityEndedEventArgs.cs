using System;
using System.Collections.Generic;

namespace Lanvania.Interface.Framework
{
    /// <summary>
    /// Raised when an activity ends: the activity and data set it chose to run next, and its
    /// activity-specific results.
    /// </summary>
    public class ActivityEndedEventArgs : EventArgs
    {
        public string Activity { get; set; }
        public int DataSet { get; set; }
        public Dictionary<string, string> ActivitySpecific { get; set; }
    }
}
