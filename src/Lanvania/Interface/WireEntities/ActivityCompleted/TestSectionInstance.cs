using System.Collections.Generic;

namespace Lanvania.Interface.WireEntities.ActivityCompleted
{
    /// <summary>
    /// A finished test section as the client reports it.
    /// </summary>
    public class TestSectionInstance
    {
        public IEnumerable<TestQuestionInstance> TestQuestionInstances { get; set; }
        public string TestSectionInstanceId { get; set; }
    }
}
