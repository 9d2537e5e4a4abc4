/*
 * Names the next activity, its data set number, and a string-to-string map of activity-specific
 * values.
 */
using System.Collections.Generic;
using Agatha.Common;

namespace Lanvania.Services.RequestsAndResponses
{
    public class GetNextActivityResponse : Response
    {
        public string Activity { get; set; }
        public int DataSet { get; set; }
        public Dictionary<string, string> ActivitySpecific { get; set; }
    }
}
