using System;

namespace Lanvania.Interface.Framework
{
    /// <summary>
    /// Application-wide events: raised when the orchestrator starts an activity.
    /// </summary>
    public class ApplicationGeneralEvents
    {
        public event EventHandler<EventArgs> ActivityStarted;

        public void RaiseActivityStarted(object sender)
        {
            if (ActivityStarted != null) ActivityStarted(sender, EventArgs.Empty);
        }
    }
}
