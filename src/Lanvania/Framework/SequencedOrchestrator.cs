using Lanvania.Interface.Framework;

namespace Lanvania.Framework
{
    /// <summary>
    /// The sequenced flow: the server chooses each activity. A finished activity is reported to it
    /// and the next one asked for; the "Initial" placeholder asks for the first one at once.
    /// </summary>
    public class SequencedOrchestrator : ActivityOrchestrator
    {
        public const string InitialActivity = "Initial";

        private readonly IServerCommunication _serverCommunication;

        public SequencedOrchestrator(GameObjectBase gameObject, IActivity activity, ILogger logger, IPreferences preferences, IActivityLoader activityLoader, ISessionTimes sessionTimes, ApplicationGeneralEvents events, IServerCommunication serverCommunication)
            : base(gameObject, activity, logger, preferences, activityLoader, sessionTimes, events)
        {
            _serverCommunication = serverCommunication;
            CurrentActivity.Ended += HandleActivityEnding;
            if (CurrentActivity.Name == InitialActivity)
            {
                ActivityLoader.GetNextActivity();
                return;
            }
            StartActivityProcessing();
        }

        private void HandleActivityEnding(object sender, ActivityEndedEventArgs e)
        {
            _serverCommunication.SendActivityCompleted(e).ContinueWith(_ => ActivityLoader.GetNextActivity());
        }

        public override void Dispose()
        {
            CurrentActivity.Ended -= HandleActivityEnding;
            base.Dispose();
        }
    }
}
