namespace Lanvania.Interface.WireEntities.SupportedActivities
{
    /// <summary>
    /// An activity this client can run, with the data sets it has.
    /// </summary>
    public class SupportedActivity
    {
        public string Activity { get; set; }
        public string ActivityDescription { get; set; }
        public int[] SupportedDataSetNums { get; set; }
    }
}
