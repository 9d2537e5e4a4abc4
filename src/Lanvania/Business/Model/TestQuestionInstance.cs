using System;
using System.Collections.Generic;

namespace Lanvania.Business.Model
{
    /// <summary>
    /// The student's work on one question.
    /// </summary>
    public class TestQuestionInstance
    {
        public List<TestOptionInstance> OptionInstances { get; set; }
        public int TestQuestionID { get; set; }
        public DateTime TimeCompleted { get; set; }
        public DateTime TimeStarted { get; set; }
    }
}
