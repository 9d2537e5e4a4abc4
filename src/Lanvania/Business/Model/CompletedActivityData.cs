namespace Lanvania.Business.Model
{
    /// <summary>
    /// The legacy completed-activity message: scores and the activity's saved values.
    /// </summary>
    public class CompletedActivityData
    {
        public ScoringData ScoringData { get; set; }
        public ActivitySavedData[] ActivitySavedDataCollection { get; set; }
    }
}
