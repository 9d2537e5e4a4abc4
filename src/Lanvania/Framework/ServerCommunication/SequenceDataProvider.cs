using System.Collections.Generic;
using Lanvania.Interface.Framework;

namespace Lanvania.Framework.ServerCommunication
{
    /// <summary>
    /// Holds the scores and saved values of the running sequence; one instance for the program,
    /// filled by the activities and read when the activity is reported.
    /// </summary>
    public class SequenceDataProvider : ISequenceDataProvider
    {
        private readonly Dictionary<string, bool> _masteryScores = new Dictionary<string, bool>();
        private readonly Dictionary<string, MasteryScore> _masteryScoresWithResponseData = new Dictionary<string, MasteryScore>();
        private readonly Dictionary<string, PercentageScore> _percentageScores = new Dictionary<string, PercentageScore>();
        private readonly Dictionary<string, string> _savedData = new Dictionary<string, string>();

        public Dictionary<string, bool> MasteryScores { get { return _masteryScores; } }
        public Dictionary<string, MasteryScore> MasteryScoresWithResponseData { get { return _masteryScoresWithResponseData; } }
        public Dictionary<string, PercentageScore> PercentageScores { get { return _percentageScores; } }
        public Dictionary<string, string> SavedData { get { return _savedData; } }
    }
}
