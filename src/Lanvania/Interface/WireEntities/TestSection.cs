/*
 * Plain data for one test section and its questions, with the minimum portion as a double and the
 * server's time stamp. The lists stay null until set, and ServerDateTime defaults to
 * DateTime.MinValue.
 */
using System;
using System.Collections.Generic;

namespace Lanvania.Interface.WireEntities
{
    /// <summary>
    /// A test section on the wire; IDs are strings.
    /// </summary>
    public class TestSection
    {
        public double MinimumPortion { get; set; }
        public string TestSectionId { get; set; }
        public DateTime ServerDateTime { get; set; }
        public string TestSectionName { get; set; }
        public string TestSectionInstanceId { get; set; }
        public string TestType { get; set; }
        public List<TestMedia> MediaItems { get; set; }
        public List<TestQuestion> TestQuestions { get; set; }
    }
}
