namespace Lanvania.Automation.Interface
{
    /// <summary>
    /// Tells whether the client runs under test automation, and how.
    /// </summary>
    public interface IAutomationDetector
    {
        bool IsAutomation { get; }
        bool IsFastMode { get; }
        bool IsTest { get; }
    }
}
