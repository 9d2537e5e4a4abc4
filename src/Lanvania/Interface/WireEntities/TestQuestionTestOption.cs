using System.Collections.Generic;

namespace Lanvania.Interface.WireEntities
{
    /// <summary>
    /// An option of a test question on the wire.
    /// </summary>
    public class TestQuestionTestOption
    {
        public string TestOptionId { get; set; }
        public string Text { get; set; }
        public string Target { get; set; }
        public List<TestMedia> MediaItems { get; set; }
    }
}
