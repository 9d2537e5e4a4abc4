using System.Collections.Generic;

namespace Lanvania.Interface.Framework
{
    /// <summary>
    /// A skill's correct answers out of the possible ones, with the answers.
    /// </summary>
    public class PercentageScore
    {
        public int NumCorrect { get; set; }
        public int NumPossible { get; set; }
        public IEnumerable<ActivityQuestionInfo> Responses { get; set; }
    }
}
