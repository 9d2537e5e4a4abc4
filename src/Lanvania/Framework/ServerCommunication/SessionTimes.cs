/*
 * Measures session and activity time, excluding paused time, from pause manager events. It also
 * drives a repeating heartbeat through the delay handler. Session start, session pause total,
 * prescribed time and the heartbeat flags are static, so all instances share them; activity times
 * and the current pause start belong to each instance. SessionStarted starts the clock and the
 * heartbeat loop, ActivityStarted and ActivityEnded bracket each activity, and SessionEnded sends
 * a final heartbeat and resets the shared state. Dispose unsubscribes from the pause events.
 */
using System;
using Lanvania.Interface.Framework;
using Lanvania.Interface.Manager;
using Lanvania.Interface.Primitives;

namespace Lanvania.Framework.ServerCommunication
{
    public class SessionTimes : IDisposable, ISessionTimes
    {
        /// <summary>
        /// ShouldStartNextActivity stays true while at least this many seconds of prescribed time
        /// remain.
        /// </summary>
        public const int WindowInSecondsToStartNextActivity = 60;

        //This is the amount of time we give the current activity to exit after reaching prescribed time
        public const int WindowInSecondsToForcefullyEndCurrentActivity = 180;

        public SessionTimes(IDateTime dateTime, IPauseManager pauseManager, ILogger logger, IHeartbeat heartbeat,
                            IPreferences preferences, IDelayHandler delayHandler, ISessionData sessionData)
        {
            _dateTime = dateTime;
            _pauseManager = pauseManager;
            _logger = logger;
            _heartbeat = heartbeat;
            _preferences = preferences;
            _delayHandler = delayHandler;
            _sessionData = sessionData;
            // float.Parse throws if the preference cannot be parsed as a number, so construction
            // fails in that case.
            _heartbeatInterval = float.Parse(_preferences.GetString("HeartbeatInterval"));

            // Any product feature other than "spanish", compared without regard to case, keeps the
            // "english" tag.
            _productTag = _preferences.GetString("ProductFeature").ToLower() == "spanish" ? "spanish" : _productTag;

            _pauseManager.Paused += PauseManagerOnPaused;
            _pauseManager.Resumed += PauseManagerOnResumed;
        }

        private readonly IDateTime _dateTime;
        /// <summary>
        /// When true, the next heartbeat also carries the product, start time and prescribed
        /// seconds. SendHeartbeat clears it and SessionEnded sets it again.
        /// </summary>
        private static bool _shouldSendStartTime = true;
        /// <summary>
        /// MaxValue means no limit has been set. While it holds, ShouldStartNextActivity stays true
        /// and ShouldForcefullyEndCurrentActivity stays false.
        /// </summary>
        private static TimeSpan _sessionPrescribedTime = TimeSpan.MaxValue;
        private static DateTime _sessionStartTime = default(DateTime);
        private static TimeSpan _totalSessionPausedTime = TimeSpan.Zero;

        private DateTime _activityStartTime = default(DateTime);

        private TimeSpan _totalActivityPausedTime = TimeSpan.Zero;
        /// <summary>
        /// default(DateTime) means not currently paused.
        /// </summary>
        private DateTime _pausedAt = default(DateTime);

        private IPauseManager _pauseManager;
        private readonly ILogger _logger;

        private readonly IHeartbeat _heartbeat;
        private readonly IPreferences _preferences;
        private readonly IDelayHandler _delayHandler;
        private readonly ISessionData _sessionData;
        private readonly float _heartbeatInterval;
        /// <summary>
        /// Gates the heartbeat loop; SendHeartbeat stops requeuing once this is false.
        /// </summary>
        private static bool _shouldSendHeartbeat;

        private readonly string _productTag = "english";

        public TimeSpan SessionPrescribedTime
        {
            get { return _sessionPrescribedTime; }
            set { _sessionPrescribedTime = value; }
        }

        public TimeSpan SessionElapsedTime
        {
            get
            {
                // Subtracts both finished pauses and the pause still in progress, clamped at zero.
                // For example, start 10:00, 2 minutes of finished pauses, paused since 10:14 and
                // now 10:15 gives 15 - 2 - 1 = 12 minutes.
                return
                    TimeSpan.FromTicks(Math.Max(TimeSpan.Zero.Ticks,
                                                (_dateTime.Now - _sessionStartTime - _totalSessionPausedTime -
                                                 GetCurrentPauseTime()).Ticks));
            }
        }

        public TimeSpan ActivityElapsedTime
        {
            get
            {
                // Before ActivityStarted or after ActivityEnded, this reports zero.
                if (_activityStartTime != default(DateTime))
                {
                    var activityElapsedTime =
                        TimeSpan.FromTicks(Math.Max(TimeSpan.Zero.Ticks,
                                                    (_dateTime.Now - _activityStartTime - _totalActivityPausedTime -
                                                     GetCurrentPauseTime()).Ticks));

                    // Above 30 minutes a warning with the inputs is logged, but the value is still
                    // returned.
                    if (activityElapsedTime.TotalMinutes > 30)
                    {
                        _logger.WarnFormat("ActivityElapsedTime is longer than it should be ({0}). DateTime.Now: {1}, ActivityStartTime: {2}, TotalActivityPauseTime: {3}, CurrentPauseTime: {4}", activityElapsedTime, _dateTime.Now, _activityStartTime, _totalActivityPausedTime, GetCurrentPauseTime());
                    }

                    return activityElapsedTime;
                }
                return TimeSpan.FromTicks(0);
            }
        }

        public bool ShouldStartNextActivity
        {
            // For example, with a 1200 s limit and 1150 s elapsed, 50 s remain, which is below 60,
            // so this is false.
            get { return SessionPrescribedTime.TotalSeconds - SessionElapsedTime.TotalSeconds >= WindowInSecondsToStartNextActivity; }
        }

        public bool ShouldForcefullyEndCurrentActivity
        {
            // For example, with a 1200 s limit, this becomes true once more than 1380 s have
            // elapsed.
            get { return SessionElapsedTime.TotalSeconds > SessionPrescribedTime.TotalSeconds + WindowInSecondsToForcefullyEndCurrentActivity; }
        }

        void PauseManagerOnPaused(object sender, EventArgs eventArgs)
        {
            _pausedAt = _dateTime.Now;
        }

        void PauseManagerOnResumed(object sender, EventArgs eventArgs)
        {
            // The finished pause counts toward both the activity and session totals. A resume
            // without a preceding pause adds zero.
            var currentPauseTime = GetCurrentPauseTime();
            _totalActivityPausedTime += currentPauseTime;
            _totalSessionPausedTime += currentPauseTime;
            _pausedAt = default(DateTime);
        }

        private TimeSpan GetCurrentPauseTime()
        {
            if (_pausedAt == default(DateTime))
            {
                return TimeSpan.Zero;
            }
            return _dateTime.Now - _pausedAt;

        }

        /// <summary>
        /// Adds only to activity paused time; session elapsed time is unaffected.
        /// </summary>
        public void AddPauseTime(TimeSpan timespan)
        {
            _totalActivityPausedTime += timespan;
        }

        public void SessionStarted(bool shouldSendHeartbeat)
        {
            // Resets the shared session clock and pause total and gives the session a new id.
            _sessionStartTime = _dateTime.Now;
            _totalSessionPausedTime = TimeSpan.Zero;
            _sessionData.SessionId = Guid.NewGuid();

            _shouldSendHeartbeat = shouldSendHeartbeat;
            if (_shouldSendHeartbeat)
            {
                // The first heartbeat uses a delay of 1; later ones use the configured interval.
                EnqueueHeartbeatAction(1);
            }
        }

        public void SessionEnded(SessionEndingStatus? status = null)
        {
            if (_shouldSendHeartbeat)
            {
                // The final heartbeat carries the ending status and the end time.
                _heartbeat.SendHeartbeat((int) SessionElapsedTime.TotalSeconds, status, default(DateTime), _dateTime.Now);
            }
            _shouldSendHeartbeat = false;

            _sessionStartTime = default(DateTime);
            _totalSessionPausedTime = TimeSpan.Zero;
            _sessionPrescribedTime = TimeSpan.MaxValue;
            _shouldSendStartTime = true;
        }

        public void ActivityStarted()
        {
            _activityStartTime = _dateTime.Now;
            _totalActivityPausedTime = TimeSpan.Zero;
            // While a session is running with heartbeats enabled, each activity start schedules
            // another heartbeat at the regular interval, and that heartbeat requeues itself in
            // SendHeartbeat.
            if (_sessionStartTime != default(DateTime) && _shouldSendHeartbeat)
            {
                EnqueueHeartbeatAction();
            }
        }

        public void ActivityEnded()
        {
            _activityStartTime = default(DateTime);
            _totalActivityPausedTime = TimeSpan.Zero;
        }

        private void EnqueueHeartbeatAction(int interval = -1)
        {
            // An interval of -1 selects the HeartbeatInterval read from preferences.
            _delayHandler.EnqueueAction(SendHeartbeat,
                                        interval == -1 ? _heartbeatInterval : interval);
        }

        private void SendHeartbeat()
        {
            // The loop stops once the session has ended. Requeued before sending so the loop keeps
            // running even if sending throws.
            if (!_shouldSendHeartbeat)
            {
                return;
            }
            EnqueueHeartbeatAction();
            // Only the first heartbeat after a session start carries the product tag, start time
            // and prescribed seconds; later ones send elapsed seconds only.
            if (_shouldSendStartTime)
            {
                _shouldSendStartTime = false;
                _heartbeat.SendHeartbeat((int) SessionElapsedTime.TotalSeconds, product: _productTag,
                                         startTime: _sessionStartTime,
                                         prescribedSeconds: (int) _sessionPrescribedTime.TotalSeconds);
            }
            else
            {
                _heartbeat.SendHeartbeat((int) SessionElapsedTime.TotalSeconds);
            }
        }

        public void Dispose()
        {
            // The pause manager field is nulled after unsubscribing, so a second Dispose does
            // nothing.
            if (_pauseManager != null)
            {
                _pauseManager.Paused -= PauseManagerOnPaused;
                _pauseManager.Resumed -= PauseManagerOnResumed;
                _pauseManager = null;
            }
        }
    }
}
