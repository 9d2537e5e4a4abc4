using System.Collections.Generic;

namespace Lanvania.Interface.Framework
{
    /// <summary>
    /// The scores and saved values the activities of a sequence collect, keyed by skill or key.
    /// </summary>
    public interface ISequenceDataProvider
    {
        Dictionary<string, bool> MasteryScores { get; }
        Dictionary<string, MasteryScore> MasteryScoresWithResponseData { get; }
        Dictionary<string, PercentageScore> PercentageScores { get; }
        Dictionary<string, string> SavedData { get; }
    }
}
