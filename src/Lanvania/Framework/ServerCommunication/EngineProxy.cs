/*
 * Posts a batch of engine requests as JSON and turns the JSON reply back into typed responses.
 * Each request is wrapped as an object whose "Type" is its class name and whose "Body" holds its
 * serialized fields, and the reply is read back as an array in that same shape. Until a name is
 * set, ServerName falls back to the EngineAddress preference. StartInitialization pins it to the
 * preference's current value. responseReceived runs outside the try, so an exception thrown by
 * that callback is not passed to exceptionOccurred.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using Agatha.Common;
using Lanvania.Interface.Framework;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;

namespace Lanvania.Framework.ServerCommunication
{
    /// <summary>
    /// Sends request batches to the engine as JSON over HTTP (POST http[s]://ServerName/engine) and
    /// hands the typed responses, or the failure, to the callbacks before returning.
    /// </summary>
    public class EngineProxy : IEngineProxy
    {
        /// <summary>
        /// One client is shared by every instance; a reply slower than 30 seconds throws and ends
        /// in exceptionOccurred.
        /// </summary>
        private static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        /// <summary>
        /// Enums travel as their names rather than their numbers, both in requests and in
        /// responses.
        /// </summary>
        private static readonly JsonSerializer Serializer = JsonSerializer.Create(new JsonSerializerSettings { Converters = { new StringEnumConverter() } });
        private readonly IPreferences _preferences;
        private string _serverName;

        public EngineProxy(IPreferences preferences)
        {
            _preferences = preferences;
        }

        /// <summary>
        /// host[:port][/path] of the engine; the EngineAddress preference until one is set.
        /// </summary>
        public string ServerName
        {
            // While no name is set, the preference is read on every call, so a changed
            // EngineAddress takes effect at once.
            get { return string.IsNullOrEmpty(_serverName) ? _preferences.GetString("EngineAddress") : _serverName; }
            set { _serverName = value; }
        }

        /// <summary>
        /// Fixes the engine to the one the EngineAddress preference names now.
        /// </summary>
        public void StartInitialization()
        {
            ServerName = _preferences.GetString("EngineAddress");
        }

        public void ProcessRequest(Request request, Action<ReceivedResponses> responseReceived, Action<Exception> exceptionOccurred)
        {
            ProcessRequest(new[] { request }, responseReceived, exceptionOccurred);
        }

        public void ProcessRequest(Request[] requests, Action<ReceivedResponses> responseReceived, Action<Exception> exceptionOccurred)
        {
            ReceivedResponses responses;
            try
            {
                var batch = new JArray(requests.Select(r => new JObject { { "Type", r.GetType().Name }, { "Body", JObject.FromObject(r, Serializer) } }));
                var url = (_preferences.GetBoolean("EnableHttps") ? "https://" : "http://") + ServerName.TrimEnd('/') + "/engine";
                var message = new HttpRequestMessage(HttpMethod.Post, url) { Content = new StringContent(batch.ToString(), Encoding.UTF8, "application/json") };
                // The send blocks, so both callbacks run on the caller's thread before
                // ProcessRequest returns.
                using (var reply = Client.Send(message))
                {
                    reply.EnsureSuccessStatusCode();
                    var answers = JArray.Parse(new StreamReader(reply.Content.ReadAsStream()).ReadToEnd());
                    // Response classes live beside the request classes.
                    var requestType = requests[0].GetType();
                    // Passing true makes an unknown "Type" throw rather than yield null.
                    responses = new ReceivedResponses(answers.Select(a => (Response)a["Body"].ToObject(
                        requestType.Assembly.GetType(requestType.Namespace + "." + (string)a["Type"], true), Serializer)).ToArray());
                }
            }
            catch (Exception e)
            {
                exceptionOccurred(e);
                return;
            }
            responseReceived(responses);
        }
    }
}
