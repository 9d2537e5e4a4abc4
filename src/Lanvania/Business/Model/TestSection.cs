using System;
using System.Collections.Generic;

namespace Lanvania.Business.Model
{
    /// <summary>
    /// A section of a test as the server's model holds it.
    /// </summary>
    public class TestSection
    {
        public double MinimumPortion { get; set; }
        public int TestSectionID { get; set; }
        public DateTime ServerDateTime { get; set; }
        public string TestSectionName { get; set; }
        public long TestSectionInstanceID { get; set; }
        public string TypeStr { get; set; }
        public ICollection<TestMedia> MediaItems { get; set; }
        public IEnumerable<TestQuestion> Questions { get; set; }
    }
}
