/*
 * Adds nothing to SequencedOrchestrator. The constructor passes every dependency straight to the
 * base, so all behaviour of the sequenced flow comes from there.
 */
using Lanvania.Interface.Framework;

namespace Lanvania.Framework
{
    /// <summary>
    /// The sequenced flow of a SimCli automation run.
    /// </summary>
    public class SimCliSequencedOrchestrator : SequencedOrchestrator
    {
        /// <summary>
        /// Arguments go to the base in the order they arrive.
        /// </summary>
        public SimCliSequencedOrchestrator(GameObjectBase gameObject, IActivity activity, ILogger logger, IPreferences preferences, IActivityLoader activityLoader, ISessionTimes sessionTimes, ApplicationGeneralEvents events, IServerCommunication serverCommunication)
            : base(gameObject, activity, logger, preferences, activityLoader, sessionTimes, events, serverCommunication)
        {
        }
    }
}
