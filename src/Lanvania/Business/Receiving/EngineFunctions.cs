/*
 * Each method builds a request, stamps it with the token read from the session variables at send
 * time, and passes it to the engine proxy with a success and a failure callback. Storing and
 * saving only log either outcome; ending the session and fetching the next activity turn both
 * outcomes into events. Ending the session clears the StartStudentResponse, so any request sent
 * afterwards carries a null token.
 */
using System;
using Lanvania.Business.Model;
using Lanvania.Common.Extensions;
using Lanvania.Interface.Framework;
using Lanvania.Interface.Static;
using Lanvania.Services.RequestsAndResponses;

namespace Lanvania.Business.Receiving
{
    /// <summary>
    /// The engine calls of a student's session, sent with the token of the session's
    /// StartStudentResponse. Ending the session and asking for the next activity report back
    /// through events, whether the engine answered or not.
    /// </summary>
    public class EngineFunctions
    {
        private readonly IEngineProxy _engineProxy;
        private readonly ICompletedActivityDataBuilder _completedActivityDataBuilder;
        private readonly ILogger _logger;

        public EngineFunctions(IEngineProxy engineProxy, ICompletedActivityDataBuilder completedActivityDataBuilder, ILogger logger)
        {
            _engineProxy = engineProxy;
            _completedActivityDataBuilder = completedActivityDataBuilder;
            _logger = logger;
        }

        public event EventHandler TerminateSessionComplete;
        public event EventHandler<ActivityRequestResult> RequestNextActivityComplete;

        /// <summary>
        /// Read anew on every request; null when no StartStudentResponse is stored, and the request
        /// then goes out with that null token.
        /// </summary>
        private static byte[] Token
        {
            get
            {
                return Persistent.SessionVariables.ContainsKey("StartStudentResponse")
                    ? ((StartStudentResponse)Persistent.SessionVariables["StartStudentResponse"]).Token
                    : null;
            }
        }

        public void StoreRecordings(RecordingData[] recordings)
        {
            // The log counts the array passed in, not anything the engine reports.
            _engineProxy.ProcessRequest(new StoreRecordingsRequest { Token = Token, Recordings = recordings },
                responses => _logger.DebugFormat("Engine stored {0} recordings.", recordings.Length),
                ex => _logger.ErrorFormat("Engine did not store recordings: {0}", ex.Message));
        }

        public void SaveActivityProgress(ActivitySavedData[] activitySavedData)
        {
            _engineProxy.ProcessRequest(new SaveActivityProgressRequest { Token = Token, ActivitySavedData = activitySavedData },
                responses => _logger.DebugFormat("Engine saved {0} progress values.", activitySavedData.Length),
                ex => _logger.ErrorFormat("Engine did not save activity progress: {0}", ex.Message));
        }

        /// <summary>
        /// The student is signed off locally (StartStudentResponse dropped) once the engine has
        /// answered or failed.
        /// </summary>
        public void EndTheCurrentSession(SessionEndingStatus status)
        {
            // Shared by both callbacks so a failed call signs off exactly as a successful one; the
            // response is removed before the event is raised, so handlers already see the session
            // as ended.
            Action ended = () =>
            {
                Persistent.SessionVariables.Remove("StartStudentResponse");
                TerminateSessionComplete.RaiseEvent(this, EventArgs.Empty);
            };
            _engineProxy.ProcessRequest(new EndSessionRequest { Token = Token, Status = status },
                responses => ended(),
                ex =>
                {
                    // The error is logged before signing off, so it precedes the termination event
                    // in the log.
                    _logger.ErrorFormat("Engine did not end the session: {0}", ex.Message);
                    ended();
                });
        }

        /// <summary>
        /// Sends what the finished activity chose and the sequence's scores (neither when no activity
        /// has finished) and reports the engine's next activity, or a failed result.
        /// </summary>
        public void RequestActivityFromEngine(ActivityEndedEventArgs activityEndedEventArgs)
        {
            var request = new GetNextActivityRequest { Token = Token };
            // Null event arguments are accepted; the completed-activity data builder is then not
            // called at all.
            if (activityEndedEventArgs != null)
            {
                request.Activity = activityEndedEventArgs.Activity;
                request.DataSet = activityEndedEventArgs.DataSet;
                request.ActivitySpecific = activityEndedEventArgs.ActivitySpecific;
                request.CompletedActivityData = _completedActivityDataBuilder.Build();
            }
            _engineProxy.ProcessRequest(request,
                responses =>
                {
                    // A response set without a GetNextActivityResponse is reported as a failed
                    // result, the same as a failed call.
                    var next = responses.Get<GetNextActivityResponse>();
                    // A successful result copies the activity, data set and activity-specific data
                    // from the response.
                    RequestNextActivityComplete.RaiseEvent(this, next == null
                        ? new ActivityRequestResult(false)
                        : new ActivityRequestResult(true) { Activity = next.Activity, DataSet = next.DataSet, ActivitySpecific = next.ActivitySpecific });
                },
                ex =>
                {
                    _logger.ErrorFormat("Engine did not answer the next activity: {0}", ex.Message);
                    RequestNextActivityComplete.RaiseEvent(this, new ActivityRequestResult(false));
                });
        }
    }
}
