/*
 * Holds a test question as plain settable properties: its ID, layout string, text, passage, and
 * collections of media items and options.
 */
using System.Collections.Generic;

namespace Lanvania.Business.Model
{
    /// <summary>
    /// A question of a test section.
    /// </summary>
    public class TestQuestion
    {
        public int TestQuestionID { get; set; }
        public string LayoutStr { get; set; }
        public string Text { get; set; }
        public TestPassage Passage { get; set; }
        public ICollection<TestMedia> MediaItems { get; set; }
        public ICollection<TestOption> Options { get; set; }
    }
}
