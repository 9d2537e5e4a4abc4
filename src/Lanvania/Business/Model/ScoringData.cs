namespace Lanvania.Business.Model
{
    /// <summary>
    /// Mastery and percentage scores of a finished activity.
    /// </summary>
    public class ScoringData
    {
        public MasteryData[] MasteryDataCollection { get; set; }
        public PercentageData[] PercentageDataCollection { get; set; }
    }
}
