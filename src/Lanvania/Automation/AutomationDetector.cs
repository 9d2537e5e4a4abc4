using Lanvania.Automation.Interface;
using Lanvania.Interface.Static;

namespace Lanvania.Automation
{
    /// <summary>
    /// An automated run is launched with "auto-" entries in the activity-specific data:
    /// "auto-testtype" names a test run, "auto-fastmode" = "true" a fast one.
    /// </summary>
    public class AutomationDetector : IAutomationDetector
    {
        public bool IsAutomation
        {
            get { return IsTest || Persistent.ActivitySpecific.ContainsKey("auto-fastmode"); }
        }

        public bool IsFastMode
        {
            get { string value; return Persistent.ActivitySpecific.TryGetValue("auto-fastmode", out value) && value == "true"; }
        }

        public bool IsTest
        {
            get { return Persistent.ActivitySpecific.ContainsKey("auto-testtype"); }
        }
    }
}
