using System.Collections.Generic;

namespace Lanvania.Business.Model
{
    /// <summary>
    /// An answer option of a test question.
    /// </summary>
    public class TestOption
    {
        public int TestOptionID { get; set; }
        public string Text { get; set; }
        public string Target { get; set; }
        public ICollection<TestMedia> MediaItems { get; set; }
    }
}
