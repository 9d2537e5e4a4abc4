/*
 * Plain data for one test question: its text and layout name, an optional passage, and lists of
 * media and options. Every member is settable, and each reference stays null until it is set.
 */
using System.Collections.Generic;

namespace Lanvania.Interface.WireEntities
{
    /// <summary>
    /// A test question on the wire.
    /// </summary>
    public class TestQuestion
    {
        public string TestQuestionId { get; set; }
        public string Layout { get; set; }
        public string Text { get; set; }
        public TestPassage TestPassage { get; set; }
        public List<TestMedia> MediaItems { get; set; }
        public List<TestQuestionTestOption> TestQuestionTestOptions { get; set; }
    }
}
