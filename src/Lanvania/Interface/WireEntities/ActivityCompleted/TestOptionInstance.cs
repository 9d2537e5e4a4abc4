namespace Lanvania.Interface.WireEntities.ActivityCompleted
{
    /// <summary>
    /// The student's use of one option, as reported.
    /// </summary>
    public class TestOptionInstance
    {
        public int ClickCount { get; set; }
        public bool IsSelected { get; set; }
        public int ResponseLatency { get; set; }
        public string TestOptionId { get; set; }
    }
}
