/*
 * Converts a sequence data provider's results into a CompletedActivityData. Mastery scores,
 * percentage scores and saved key/value data are each copied into an array. An array is filled
 * only when its source collection is non-null and non-empty; otherwise it is left at the object's
 * default.
 */
using System.Linq;
using Lanvania.Business.Model;
using Lanvania.Interface.Framework;

namespace Lanvania.Framework.ServerCommunication
{
    public static class SequenceDataProviderExtensionsForEngine
    {
        public static CompletedActivityData ToLegacyCompletedActivityData(this ISequenceDataProvider sequenceDataProvider)
        {
            // ScoringData is always created, so callers get a ScoringData object even when there
            // are no scores.
            var completedActivityData = new CompletedActivityData
            {
                ScoringData = new ScoringData()
            };
            if (sequenceDataProvider.MasteryScores != null && sequenceDataProvider.MasteryScores.Count > 0)
            {
                completedActivityData.ScoringData.MasteryDataCollection =
                    sequenceDataProvider.MasteryScores.Select(sd => new MasteryData {SkillName = sd.Key, Mastered = sd.Value}).ToArray();
            }
            // When mastery scores with response data exist, they replace the array built from
            // plain MasteryScores instead of merging with it. For example, 3 plain entries and 2
            // with responses yield 2 MasteryData entries.
            if (sequenceDataProvider.MasteryScoresWithResponseData != null && sequenceDataProvider.MasteryScoresWithResponseData.Count > 0)
            {
                completedActivityData.ScoringData.MasteryDataCollection =
                    sequenceDataProvider.MasteryScoresWithResponseData.Select(
                        sd =>
                            new MasteryData
                            {
                                SkillName = sd.Key,
                                Mastered = sd.Value.Mastered,
                                Responses = sd.Value.Responses != null ?
                                sd.Value.Responses.Select(x => x.ToResponseData()).ToArray()
                                : null
                            }).ToArray();
            }

            // Each percentage score keeps its skill name, correct and possible counts, and its
            // responses converted via ToResponseData.
            if (sequenceDataProvider.PercentageScores != null && sequenceDataProvider.PercentageScores.Count > 0)
            {
                completedActivityData.ScoringData.PercentageDataCollection =
                    sequenceDataProvider.PercentageScores.Select(pd =>
                                                                 new PercentageData
                                                                 {
                                                                     SkillName = pd.Key,
                                                                     NumCorrect = pd.Value.NumCorrect,
                                                                     NumPossible = pd.Value.NumPossible,
                                                                     Responses = pd.Value.Responses != null ? pd.Value.Responses.Select(x => x.ToResponseData()).ToArray()
                                                                 : null
                                                                 }).ToArray();
            }

            // Saved data is copied pair for pair into ActivitySavedData entries.
            if (sequenceDataProvider.SavedData != null && sequenceDataProvider.SavedData.Count > 0)
            {
                completedActivityData.ActivitySavedDataCollection =
                    sequenceDataProvider.SavedData.Select(sd => new ActivitySavedData {Key = sd.Key, Value = sd.Value}).ToArray();
            }

            return completedActivityData;
        }
    }
}
