namespace Lanvania.Business.Model
{
    /// <summary>
    /// A key and value an activity keeps between runs.
    /// </summary>
    public class ActivitySavedData
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
