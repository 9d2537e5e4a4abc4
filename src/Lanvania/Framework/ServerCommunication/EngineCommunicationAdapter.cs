/*
 * Serves IServerCommunication calls by handing them to an EngineFunctions instance rather than to
 * a server. Recordings and saved progress are copied into the engine's data types and passed over
 * directly. Session termination and next-activity requests complete through engine events, so each
 * call creates a TaskCompletionSource, subscribes a handler that completes it and then
 * unsubscribes, and returns its task. Activity completion results are held until the next activity
 * request, which forwards them and then clears them.
 */
using System.Collections.Generic;
using System.Linq;
using Lanvania.Business.Model;
using Lanvania.Business.Receiving;
using Lanvania.Common.Tasks;
using Lanvania.Common.Unity;
using Lanvania.Interface;
using Lanvania.Interface.Framework;
using Lanvania.Interface.Static;

namespace Lanvania.Framework.ServerCommunication
{
    public class EngineCommunicationAdapter : IServerCommunication
    {
        private readonly EngineFunctions _engineFunctions;
        /// <summary>
        /// Shared by TerminateSession and RequestActivityFromEngine, so only one of them may be
        /// pending at a time; a new call replaces the source that an earlier handler would
        /// complete.
        /// </summary>
        private TaskCompletionSource<RequestResult> _tcs;
        /// <summary>
        /// Set by SendActivityCompleted and used once by RequestActivityFromEngine; it is null when
        /// no completion has been reported since the last request.
        /// </summary>
        private ActivityEndedEventArgs _savedActivityEndedEventArgs;

        public EngineCommunicationAdapter(EngineFunctions engineFunctions)
        {
            _engineFunctions = engineFunctions;
        }

        public Task StoreRecordingsAsync(RecordingInfo[] recordingInfo)
        {
            // skip any with an empty byte array
            recordingInfo = recordingInfo.Where(x => x.RawAudioData != null && x.RawAudioData.Length > 0).ToArray();

            // If every entry was filtered out, the engine is not called; the returned task is
            // already complete either way, so callers never wait on the engine.
            if (recordingInfo.Length == 0)
            {
                return Task.FromResult(false);
            }

            var recordings = new List<RecordingData>();
            foreach (var ai in recordingInfo)
            {
                recordings.Add(new RecordingData()
                {
                    RawAudioData = ai.RawAudioData,
                    RecordingName = ai.RecordingName,
                    Url = ai.Url,
                });
            }

            _engineFunctions.StoreRecordings(recordings.ToArray());

            return Task.FromResult(false);
        }

        public void SaveActivityProgress(Dictionary<string, string> activitySavedDictionary)
        {
            var activitySavedList = new List<ActivitySavedData>();
            foreach (var asd in activitySavedDictionary)
            {
                activitySavedList.Add(new ActivitySavedData
                {
                    Key = asd.Key,
                    Value = asd.Value
                });
            }
            // An empty dictionary still produces a call with an empty array.
            _engineFunctions.SaveActivityProgress(activitySavedList.ToArray());
        }

        public Task<RequestResult> SendActivityCompleted(ActivityEndedEventArgs activityEndedEventArgs)
        {
            // save these results. They will be used when we receive the next activity from the server.
            _savedActivityEndedEventArgs = activityEndedEventArgs;

            return Task.FromResult(new RequestResult(true));
        }

        public Task TerminateSession(SessionEndingStatus status)
        {
            _tcs = new TaskCompletionSource<RequestResult>();

            // The handler is subscribed before the engine call starts, so a completion raised
            // during EndTheCurrentSession is still caught.
            _engineFunctions.TerminateSessionComplete += EngineFunctionsOnTerminateSessionComplete;
            _engineFunctions.EndTheCurrentSession(status);
            return _tcs.Task;
        }

        public Task<SettingsRequestResult> GetSettingsBundle()
        {
            // this is only sent to the server
            return Task.FromResult(new SettingsRequestResult(false));
        }

        private void EngineFunctionsOnTerminateSessionComplete(object sender, System.EventArgs e)
        {
            _tcs.SetResult(new RequestResult(true));
            _engineFunctions.TerminateSessionComplete -= EngineFunctionsOnTerminateSessionComplete;
        }

        public bool IsStudentLoggedIn()
        {
            // Login state comes only from whether this session key exists, not from the engine.
            return Persistent.SessionVariables.ContainsKey("StartStudentResponse");
        }

        public Task<RequestResult> RequestActivityFromEngine()
        {
            _tcs = new TaskCompletionSource<RequestResult>();

            _engineFunctions.RequestNextActivityComplete += EngineFunctionsOnRequestNextActivityComplete;
            // Passes the stored completion results, or null if none were saved.
            _engineFunctions.RequestActivityFromEngine(_savedActivityEndedEventArgs);

            // clear out this data when it has been used.
            _savedActivityEndedEventArgs = null;

            return _tcs.Task;
        }

        private void EngineFunctionsOnRequestNextActivityComplete(object sender, ActivityRequestResult activityRequestResult)
        {
            // The ActivityRequestResult itself becomes the RequestResult the caller awaits.
            _tcs.SetResult(activityRequestResult);

            _engineFunctions.RequestNextActivityComplete -= EngineFunctionsOnRequestNextActivityComplete;
        }
    }
}
