namespace Lanvania.Interface.Framework
{
    /// <summary>
    /// Outcome of fetching the settings bundle; Settings holds the parsed name/value pairs.
    /// </summary>
    public class SettingsRequestResult
    {
        public SettingsRequestResult(bool success)
        {
            Success = success;
        }

        public bool Success { get; private set; }
        public object Settings { get; set; }
    }
}
