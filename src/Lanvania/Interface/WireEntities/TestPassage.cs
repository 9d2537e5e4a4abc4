using System.Collections.Generic;

namespace Lanvania.Interface.WireEntities
{
    /// <summary>
    /// A reading passage on the wire.
    /// </summary>
    public class TestPassage
    {
        public string PassageId { get; set; }
        public string Text { get; set; }
        public List<TestMedia> MediaItems { get; set; }
    }
}
