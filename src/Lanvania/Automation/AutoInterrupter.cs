using Lanvania.Automation.Interface;

namespace Lanvania.Automation
{
    /// <summary>
    /// Interrupter for fast automation runs.
    /// </summary>
    public class AutoInterrupter : IAutomationInterrupter
    {
    }
}
