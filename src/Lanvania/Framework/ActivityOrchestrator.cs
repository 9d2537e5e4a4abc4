/*
 * Holds the activity it was given and starts it through StartActivityProcessing, recording start
 * and end times in the session times and announcing the start through the application events;
 * Dispose detaches from the activity and disposes the game object, which the orchestrator owns.
 */
using System;
using Lanvania.Interface.Framework;

namespace Lanvania.Framework
{
    /// <summary>
    /// Runs the current activity and decides, in the subclass, what follows it.
    /// </summary>
    public abstract class ActivityOrchestrator : IDisposable
    {
        private readonly GameObjectBase _gameObject;
        private readonly ISessionTimes _sessionTimes;
        private readonly ApplicationGeneralEvents _events;

        protected ActivityOrchestrator(GameObjectBase gameObject, IActivity activity, ILogger logger, IPreferences preferences, IActivityLoader activityLoader, ISessionTimes sessionTimes, ApplicationGeneralEvents events)
        {
            _gameObject = gameObject;
            CurrentActivity = activity;
            Logger = logger;
            Preferences = preferences;
            ActivityLoader = activityLoader;
            _sessionTimes = sessionTimes;
            _events = events;
            // A null activity gets no end handler; StartActivityProcessing needs a non-null one.
            if (CurrentActivity != null)
            {
                CurrentActivity.Ended += OnActivityEnded;
            }
        }

        public IActivity CurrentActivity { get; private set; }
        protected ILogger Logger { get; private set; }
        protected IPreferences Preferences { get; private set; }
        protected IActivityLoader ActivityLoader { get; private set; }

        protected void StartActivityProcessing()
        {
            Logger.InfoFormat("Starting activity {0}", CurrentActivity.Name);
            // Times and the start event come before Start, so listeners hear of the activity
            // before it runs.
            _sessionTimes.ActivityStarted();
            _events.RaiseActivityStarted(this);
            CurrentActivity.Start();
        }

        private void OnActivityEnded(object sender, ActivityEndedEventArgs e)
        {
            _sessionTimes.ActivityEnded();
        }

        public virtual void Dispose()
        {
            if (CurrentActivity != null)
            {
                // Unsubscribing keeps the activity from calling back into a disposed orchestrator.
                CurrentActivity.Ended -= OnActivityEnded;
            }
            _gameObject.Dispose();
        }
    }
}
