using System.Collections.Generic;

namespace Lanvania.Interface.Framework
{
    /// <summary>
    /// Outcome of asking the server for the next activity: which activity and data set to run.
    /// </summary>
    public class ActivityRequestResult : RequestResult
    {
        public ActivityRequestResult(bool success) : base(success)
        {
        }

        public string Activity { get; set; }
        public int DataSet { get; set; }
        public Dictionary<string, string> ActivitySpecific { get; set; }
    }
}
