/*
 * Reports the game's progress to the cloud and asks it for work. Every method names a path under
 * ManagerApi and goes through Call, which builds the URL, serializes any body to JSON and runs it
 * with the injected client factory. Read calls parse the answer in a task continuation and turn it
 * into a result object that carries the call's success. Settings pass through the injected dynamic
 * data provider, which parses the JSON. Login state comes only from the OAuth token info, with no
 * server call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lanvania.Business.Model;
using Lanvania.Common.Tasks;
using Lanvania.Interface.Framework;
using Lanvania.Interface.Primitives;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Assets.Plugins.Uniject.Cloud
{
    /// <summary>
    /// The game's server calls made to the cloud's REST API (under ManagerApi) as the logged-in
    /// student, with JSON bodies. A finished activity is reported with the scores the sequence
    /// collected.
    /// </summary>
    public class CloudCommunication : IServerCommunication
    {
        private readonly IRestClientFactory _restClientFactory;
        private readonly ICloudUrlProvider _cloudUrlProvider;
        private readonly ICompletedActivityDataBuilder _completedActivityDataBuilder;
        private readonly IOAuthTokenInfo _oAuthTokenInfo;
        private readonly IDynamicDataProvider _dynamicDataProvider;

        public CloudCommunication(IRestClientFactory restClientFactory, ICloudUrlProvider cloudUrlProvider, ICompletedActivityDataBuilder completedActivityDataBuilder,
                                  IOAuthTokenInfo oAuthTokenInfo, IDynamicDataProvider dynamicDataProvider)
        {
            _restClientFactory = restClientFactory;
            _cloudUrlProvider = cloudUrlProvider;
            _completedActivityDataBuilder = completedActivityDataBuilder;
            _oAuthTokenInfo = oAuthTokenInfo;
            _dynamicDataProvider = dynamicDataProvider;
        }

        /// <summary>
        /// Resolves the path against ManagerApi by standard Uri rules, so a relative path is
        /// appended only when ManagerApi ends with a slash and otherwise replaces its last segment.
        /// A null body sends no body; anything else is sent as its JSON.
        /// </summary>
        private Task<RestResponse> Call(HttpVerb httpVerb, string path, object body = null)
        {
            var url = new Uri(_cloudUrlProvider.ManagerApi, path).ToString();
            return _restClientFactory.Create(httpVerb, url, body == null ? null : JsonConvert.SerializeObject(body)).Execute();
        }

        /// <summary>
        /// Recordings without audio are left out; with none left nothing is sent.
        /// </summary>
        public Task StoreRecordingsAsync(RecordingInfo[] recordingInfo)
        {
            // Keeps only recordings with at least one byte of audio.
            recordingInfo = recordingInfo.Where(x => x.RawAudioData != null && x.RawAudioData.Length > 0).ToArray();
            if (recordingInfo.Length == 0)
            {
                // An already completed task is returned when there is nothing to send, so callers
                // can await either path alike.
                return Task.FromResult(false);
            }
            return Call(HttpVerb.Post, "recordings", recordingInfo);
        }

        public void SaveActivityProgress(Dictionary<string, string> activitySavedDictionary)
        {
            // Each pair becomes an ActivitySavedData; the call is started and not awaited, so the
            // method returns before the post completes.
            Call(HttpVerb.Post, "activityprogress", activitySavedDictionary.Select(x => new ActivitySavedData { Key = x.Key, Value = x.Value }).ToArray());
        }

        public Task<RequestResult> SendActivityCompleted(ActivityEndedEventArgs activityEndedEventArgs)
        {
            var body = new
                {
                    activityEndedEventArgs.Activity,
                    activityEndedEventArgs.DataSet,
                    activityEndedEventArgs.ActivitySpecific,
                    CompletedActivityData = _completedActivityDataBuilder.Build()
                };
            // The answer's content is dropped; only whether the post succeeded reaches the caller.
            return Call(HttpVerb.Post, "activitycompleted", body).ContinueWith(x => new RequestResult(x.Result.IsSuccess));
        }

        /// <summary>
        /// The activity the cloud hands out next; a failed call gives an unsuccessful result.
        /// </summary>
        public Task<RequestResult> RequestActivityFromEngine()
        {
            return Call(HttpVerb.Get, "nextactivity").ContinueWith(x =>
                {
                    var result = new ActivityRequestResult(x.Result.IsSuccess);
                    if (x.Result.IsSuccess)
                    {
                        var next = JObject.Parse(x.Result.Content);
                        result.Activity = (string) next["Activity"];
                        // A missing Activity or ActivitySpecific gives null, and a missing or null
                        // DataSet gives 0.
                        result.DataSet = (int?) next["DataSet"] ?? 0;
                        result.ActivitySpecific = next["ActivitySpecific"] == null ? null : next["ActivitySpecific"].ToObject<Dictionary<string, string>>();
                    }
                    // The cast makes the continuation's result type RequestResult, to match the
                    // method's return type.
                    return (RequestResult) result;
                });
        }

        public Task TerminateSession(SessionEndingStatus status)
        {
            // The status is sent as its enum name, in a JSON object with one Status property.
            return Call(HttpVerb.Post, "endsession", new { Status = status.ToString() });
        }

        /// <summary>
        /// The site's settings, as name/value pairs for the settings processor.
        /// </summary>
        public Task<SettingsRequestResult> GetSettingsBundle()
        {
            return Call(HttpVerb.Get, "settings").ContinueWith(x =>
                {
                    var result = new SettingsRequestResult(x.Result.IsSuccess);
                    if (x.Result.IsSuccess)
                    {
                        // LoadJson must run before ParsedObjects is read, since the settings are
                        // taken from the provider after it has parsed this body.
                        _dynamicDataProvider.LoadJson(x.Result.Content);
                        result.Settings = _dynamicDataProvider.ParsedObjects;
                    }
                    return result;
                });
        }

        public bool IsStudentLoggedIn()
        {
            // Only checks that an access token is held; no call is made.
            return !string.IsNullOrEmpty(_oAuthTokenInfo.AccessToken);
        }
    }
}
