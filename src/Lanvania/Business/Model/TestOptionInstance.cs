namespace Lanvania.Business.Model
{
    /// <summary>
    /// The student's use of one option: clicks, choice and response time.
    /// </summary>
    public class TestOptionInstance
    {
        public int ClickCount { get; set; }
        public bool IsSelected { get; set; }
        public int ResponseLatency { get; set; }
        public int TestOptionID { get; set; }
    }
}
