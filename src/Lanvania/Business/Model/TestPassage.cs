using System.Collections.Generic;

namespace Lanvania.Business.Model
{
    /// <summary>
    /// A reading passage a test question refers to.
    /// </summary>
    public class TestPassage
    {
        public int PassageID { get; set; }
        public string Text { get; set; }
        public ICollection<TestMedia> MediaItems { get; set; }
    }
}
