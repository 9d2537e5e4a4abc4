using Lanvania.Activities.Framework;
using Lanvania.Interface.Framework;

namespace Lanvania.Automation
{
    /// <summary>
    /// The activity loader of automation runs.
    /// </summary>
    public class AutomationActivityLoader : ActivityLoader
    {
        public AutomationActivityLoader(IServerCommunication serverCommunication, ILogger logger)
            : base(serverCommunication, logger)
        {
        }
    }
}
