/*
 * A created client only stores its URL, verb, body and headers, and nothing is sent until Execute
 * hands the client back to the factory. The factory starts an engine request, keeps the call in a
 * running list and polls that list in Update, where it either retries the call or completes its
 * task. The task never faults; a failure comes back as a response whose IsSuccess is false.
 */
using System.Collections.Generic;
using Lanvania.Common.Tasks;
using Lanvania.Interface.Framework;
using Lanvania.Interface.Primitives;
using UnityEngine.Networking;

namespace Uniject.Impl
{
    /// <summary>
    /// REST calls over the engine's web requests. Its object's frame updates watch the requests:
    /// a finished one completes its task there, on the main thread. RetryOnFailure sends a call
    /// again, up to three times in all, when it failed without an answer or with a server error (5xx).
    /// </summary>
    public class UnityRestClientFactory : ComponentBase, IRestClientFactory
    {
        private const int MaxTries = 3;
        /// <summary>
        /// Calls in flight; only Start adds to this list and only Update removes from it.
        /// </summary>
        private readonly List<Call> _running = new List<Call>();

        public UnityRestClientFactory(GameObjectBase gameObject) : base(gameObject)
        {
            gameObject.Name = "RestClient";
        }

        public IRestClient Create(HttpVerb httpVerb, string uri, byte[] requestBody = null, Dictionary<string, string> headers = null)
        {
            var client = new UnityRestClient(this) { HttpVerb = httpVerb, Url = uri, RequestBody = requestBody };
            if (headers != null)
            {
                foreach (var header in headers)
                {
                    // AddHeader overwrites by name, so a name repeated in the dictionary cannot
                    // occur, but later AddHeader calls can replace these values.
                    client.AddHeader(header.Key, header.Value);
                }
            }
            return client;
        }

        private Task<RestResponse> Send(UnityRestClient client, CallFlags callFlags)
        {
            var call = new Call { Client = client, Flags = callFlags, Completion = new TaskCompletionSource<RestResponse>() };
            Start(call);
            return call.Completion.Task;
        }

        private void Start(Call call)
        {
            var client = call.Client;
            // Counted before sending, so the first attempt sets Tries to 1 and the third attempt
            // is the last one MaxTries allows.
            call.Tries++;
            // A new engine request is built for every try because a sent request cannot be sent
            // again. Only POST and GET are produced; any other verb goes out as GET.
            call.Request = new UnityWebRequest(client.Url, client.HttpVerb == HttpVerb.Post ? "POST" : "GET", new DownloadHandlerBuffer(),
                                               client.RequestBody == null ? null : new UploadHandlerRaw(client.RequestBody));
            foreach (var header in client.Headers)
            {
                call.Request.SetRequestHeader(header.Key, header.Value);
            }
            call.Request.SendWebRequest();
            _running.Add(call);
        }

        protected override void Update()
        {
            // Iterates over a copy because finished calls are removed, and retried calls added,
            // during the loop.
            foreach (var call in _running.ToArray())
            {
                var request = call.Request;
                if (!request.isDone)
                {
                    continue;
                }
                _running.Remove(call);
                request.Dispose();
                // Only a 2xx status with no transport error counts as success; a 404, for example,
                // fails.
                var success = request.error == null && request.responseCode >= 200 && request.responseCode < 300;
                // Retries only transport failures, which have code 0, and 5xx responses. A 503 on
                // the first try is sent again, a 404 is returned at once, and after the third try
                // any failure is returned.
                if (!success && (call.Flags & CallFlags.RetryOnFailure) != 0 && call.Tries < MaxTries
                    && (request.responseCode == 0 || request.responseCode >= 500))
                {
                    Start(call);
                    continue;
                }
                // The body text is returned for failures too, so callers can read a server's error
                // content.
                call.Completion.SetResult(new RestResponse { IsSuccess = success, Content = request.downloadHandler.text });
            }
        }

        /// <summary>
        /// One logical call across all its retries; the completion source is kept, so the caller's
        /// single task survives restarts.
        /// </summary>
        private class Call
        {
            public UnityRestClient Client;
            public CallFlags Flags;
            public TaskCompletionSource<RestResponse> Completion;
            public UnityWebRequest Request;
            public int Tries;
        }

        private class UnityRestClient : IRestClient
        {
            private readonly UnityRestClientFactory _factory;
            /// <summary>
            /// Header names are case-sensitive dictionary keys, and setting one twice keeps the
            /// last value.
            /// </summary>
            public readonly Dictionary<string, string> Headers = new Dictionary<string, string>();

            public UnityRestClient(UnityRestClientFactory factory)
            {
                _factory = factory;
            }

            public string Url { get; set; }
            public HttpVerb HttpVerb { get; set; }
            public byte[] RequestBody { get; set; }

            public void AddHeader(string name, string value)
            {
                Headers[name] = value;
            }

            /// <summary>
            /// The default flags include RetryOnFailure; the other flags are passed along, but the
            /// factory acts only on RetryOnFailure.
            /// </summary>
            public Task<RestResponse> Execute(CallFlags callFlags = CallFlags.LowPriority | CallFlags.AddToQueue | CallFlags.RetryOnFailure)
            {
                return _factory.Send(this, callFlags);
            }
        }
    }
}
