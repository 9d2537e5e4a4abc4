using System.Collections.Generic;

namespace Lanvania.Business.Model
{
    /// <summary>
    /// One sitting of a test section: the student's answers.
    /// </summary>
    public class TestSectionInstance
    {
        public List<TestQuestionInstance> QuestionInstances { get; set; }
        public long TestSectionInstanceID { get; set; }
    }
}
