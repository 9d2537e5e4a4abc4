namespace Lanvania.Interface.Framework
{
    /// <summary>
    /// The engine's single-sign-on set-up; SettingsLoaded is false when the engine did not give it.
    /// </summary>
    public class SingleSignOnDetailsResult
    {
        public string DispatcherPage { get; set; }
        public string Realm { get; set; }
        public bool SettingsLoaded { get; set; }
        public bool SsoEnabled { get; set; }
    }
}
