using System;
using System.Collections.Generic;

namespace Lanvania.Interface.WireEntities.ActivityCompleted
{
    /// <summary>
    /// The student's work on one question, as reported.
    /// </summary>
    public class TestQuestionInstance
    {
        public IEnumerable<TestOptionInstance> TestOptionInstances { get; set; }
        public string TestQuestionId { get; set; }
        public DateTime TimeCompleted { get; set; }
        public DateTime TimeStarted { get; set; }
    }
}
