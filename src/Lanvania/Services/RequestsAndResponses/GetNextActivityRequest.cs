using System.Collections.Generic;
using Agatha.Common;
using Lanvania.Business.Model;

namespace Lanvania.Services.RequestsAndResponses
{
    public class GetNextActivityRequest : Request
    {
        public byte[] Token { get; set; }
        /// <summary>What the finished activity chose to run next (null to let the engine choose).</summary>
        public string Activity { get; set; }
        public int DataSet { get; set; }
        public Dictionary<string, string> ActivitySpecific { get; set; }
        public CompletedActivityData CompletedActivityData { get; set; }
    }
}
