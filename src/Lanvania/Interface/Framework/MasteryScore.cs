using System.Collections.Generic;

namespace Lanvania.Interface.Framework
{
    /// <summary>
    /// Whether a skill was mastered, with the answers that decided it.
    /// </summary>
    public class MasteryScore
    {
        public bool Mastered { get; set; }
        public IEnumerable<ActivityQuestionInfo> Responses { get; set; }
    }
}
