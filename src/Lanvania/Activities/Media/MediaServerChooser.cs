/*
 * Picks one media server for the session by probing every known server with a download of the
 * requested file, and keeps the answer for later callers. GetBestMediaServer returns the cached
 * server at once or queues its callback. Only the first queued caller starts a search, which loads
 * the server list through IMediaServerLocator if the session has none, rewrites it to HTTPS when
 * forced, and opens one web client per server. Update then polls those clients under the same lock
 * until a candidate from the best-priority group shows progress, or until all have failed or timed
 * out, in which case the default remote prefix is used. The result is written to the session, and
 * every queued callback is invoked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Lanvania.Interface.Framework;
using Lanvania.Interface.Media;
using Lanvania.Interface.Primitives;
using Lanvania.Common.Tasks;

namespace Lanvania.Activities.Media
{
    public class MediaServerChooser : ComponentBase, IMediaServerChooser
    {
        private readonly ILogger _logger;
        private readonly ISessionData _sessionData;
        private readonly IMediaServerLocator _mediaServerLocator;
        private readonly IWebClientFactory _webClientFactory;
        private readonly IDateTime _dateTime;
        private readonly CustomDimensionsProvider _customDimensionsProvider;
        private readonly IMediaPathResolver _mediaPathResolver;
        private readonly MediaServerUrlConverter _mediaServerUrlConverter;
        private readonly IApplication _application;

        /// <summary>
        /// Callbacks waiting for the current search; they are invoked and cleared together in
        /// DoneFindingBestMediaServer.
        /// </summary>
        private readonly List<Action<Uri>> _callbacks;
        private readonly List<Request> _requests;
        /// <summary>
        /// Per-server time limit of 30 seconds, measured from the start time the whole search
        /// shares.
        /// </summary>
        private readonly TimeSpan MaxRequestDuration = new TimeSpan(0, 0, 30);
        /// <summary>
        /// Set by the first FindBestServer call of a search and reset when the search ends, so
        /// concurrent callers share one search.
        /// </summary>
        private readonly VolatileFlag _findingBestServer;

        /// <summary>
        /// Guards _bestMediaServer, _callbacks, _requests and the session server list across
        /// callers, the locator continuation and Update.
        /// </summary>
        private readonly object _lock;

        /// <summary>
        /// Null until a server is chosen; while it is non-null, GetBestMediaServer answers
        /// immediately and Update does nothing.
        /// </summary>
        protected Uri _bestMediaServer;

        public MediaServerChooser(ILogger logger, ISessionData sessionData, IMediaServerLocator mediaServerLocator, IWebClientFactory webClientFactory, GameObjectBase gameObject, IDateTime dateTime, CustomDimensionsProvider customDimensionsProvider, IMediaPathResolver mediaPathResolver, MediaServerUrlConverter mediaServerUrlConverter, IApplication application)
            : base(gameObject)
        {
            gameObject.Name = "MediaServerChooser";
            _logger = logger;
            _sessionData = sessionData;
            _mediaServerLocator = mediaServerLocator;
            _webClientFactory = webClientFactory;
            _dateTime = dateTime;
            _customDimensionsProvider = customDimensionsProvider;
            // Dimensions are populated once here and again each time the best server changes.
            _customDimensionsProvider.PopulateDimensions();
            _mediaPathResolver = mediaPathResolver;
            _mediaServerUrlConverter = mediaServerUrlConverter;
            _application = application;
            _callbacks = new List<Action<Uri>>();
            _requests = new List<Request>();
            _findingBestServer = new VolatileFlag();
            _lock = new object();

            string currentBestMediaServer = null;
            if (!string.IsNullOrEmpty(_sessionData.MediaServerInfo.BestMediaServer))
            {
                currentBestMediaServer = _sessionData.MediaServerInfo.BestMediaServer;
            }
            if (!string.IsNullOrEmpty(currentBestMediaServer))
            {
                if (!currentBestMediaServer.Contains("http://") && !currentBestMediaServer.Contains("https://"))
                {
                    currentBestMediaServer = "http://" + currentBestMediaServer;
                }
                _bestMediaServer = new UriBuilder(currentBestMediaServer).Uri;
            }
        }

        public void GetBestMediaServer(string fileToDownload, Action<Uri> callback)
        {
            lock(_lock)
            {
                // The callback runs synchronously on the caller's thread while the lock is held.
                if (_bestMediaServer != null)
                {
                    callback(_bestMediaServer);
                    return;
                }

                // The callback is queued before the search starts, so it is included when the
                // search finishes, even if it finishes inside FindBestServer because no server
                // could be probed.
                _callbacks.Add(callback);
                FindBestServer(fileToDownload);
            }
        }

        private void FindBestServer(string fileToDownload)
        {
            if (!_findingBestServer.IsFirstRequest())
            {
                // We are already looking for the best server, and will invoke all callbacks once we have found it.
                return;
            }

            _logger.Debug("Finding best media server.");
            // Servers are fetched only when the session list is empty; otherwise the existing list
            // is probed again.
            if (!_sessionData.MediaServerInfo.MediaServers.Any())
            {
                _mediaServerLocator.GetMediaServers()
                    .ContinueWith(task =>
                        {
                            // The continuation takes the same lock as Update and
                            // GetBestMediaServer before touching the session list and the request
                            // list.
                            lock(_lock)
                            {
                                var mediaServers = task.Result;
                                if (mediaServers == null || !mediaServers.Any())
                                {
                                    // If media servers failed to load, default to what is on the umedia url
                                    SetBestMediaServer(new Uri(_mediaPathResolver.DefaultRemoteMediaPrefix));
                                    DoneFindingBestMediaServer();
                                    return;
                                }

                                // Make sure all the media server urls end with a /
                                foreach (var mediaServer in mediaServers)
                                {
                                    if (!mediaServer.Url.EndsWith("/"))
                                    {
                                        // The trailing slash matters because probe URLs are built
                                        // by plain concatenation of server URL and file name.
                                        mediaServer.Url += "/";
                                    }
                                    _sessionData.MediaServerInfo.MediaServers.Add(mediaServer);
                                }

                                ConvertMediaServerUrlsToHttpsIfNeeded();

                                MakeServerRequests(fileToDownload);
                            }
                        }, TaskContinuationOptions.ExecuteSynchronously);
            }
            else
            {
                ConvertMediaServerUrlsToHttpsIfNeeded();

                MakeServerRequests(fileToDownload);
            }
        }

        private void ConvertMediaServerUrlsToHttpsIfNeeded()
        {
            var mediaServers = _sessionData.MediaServerInfo.MediaServers;
            if (_application.ForceHttps && mediaServers != null && mediaServers.Any())
            {
                var httpsMediaServers = new List<MediaServer>();
                foreach (var mediaServer in mediaServers)
                {
                    // Make sure all the media server urls end with a /
                    if (!mediaServer.Url.EndsWith("/"))
                    {
                        mediaServer.Url += "/";
                    }
                    try
                    {
                        // A new object is built for each entry, so a conversion that throws leaves
                        // no half-converted entry, and that server is simply dropped.
                        var httpsMediaServer = new MediaServer {
                            Priority = mediaServer.Priority,
                        };
                        var convertedHttpsUrl = _mediaServerUrlConverter.ConvertHttpMediaServerToHttps(mediaServer.Url);
                        httpsMediaServer.Url = convertedHttpsUrl;// set the converted url
                        // A converted URL on port 443 also gets a copy on port 8443 with the same
                        // priority, added ahead of it, so both ports are probed.
                        if (httpsMediaServer.Url.StartsWith("https://") && httpsMediaServer.Url.Contains(":443"))
                        {
                            var fromPort8443 = new MediaServer{
                                Priority = httpsMediaServer.Priority,
                                Url = httpsMediaServer.Url.Replace(":443", ":8443"),
                            };
                            httpsMediaServers.Add(fromPort8443);
                        }

                        httpsMediaServers.Add(httpsMediaServer);
                    }
                    catch (ArgumentException)
                    {
                        _logger.Warning("Couldn't automatically convert http media server url to https for url: " + mediaServer.Url);
                    }
                }
                // Clear runs even if every conversion failed, leaving an empty list: no server is
                // probed and the default is used.
                _sessionData.MediaServerInfo.MediaServers.Clear();
                _sessionData.MediaServerInfo.MediaServers.AddRange(httpsMediaServers);
            }
        }

        private void MakeServerRequests(string fileToDownload)
        {
            _logger.Info("Searching for best media server", false);
            // Previous requests are dropped without disposal here; DoneFindingBestMediaServer and
            // Dispose are the only places that dispose them.
            _requests.Clear();

            var start = _dateTime.Now;
            foreach (var mediaServer in _sessionData.MediaServerInfo.MediaServers)
            {
                // The file name is appended directly to the server URL, e.g. a URL ending in
                // "/media/" plus "x.png" gives a probe URL ending in "/media/x.png".
                var urlToTest = mediaServer.Url + fileToDownload;
                _logger.DebugFormat("Testing media server with URL: {0}", urlToTest);
                var webClient = _webClientFactory.Create(urlToTest, CallFlags.DoNotFollowRedirect);
                try
                {
                    var request = new Request
                    {
                        StartTime = start,
                        WebClient = webClient,
                        Uri = new Uri(mediaServer.Url),
                        Priority = mediaServer.Priority,
                    };
                    _requests.Add(request);
                }
                catch (FormatException)
                {
                    _logger.WarnFormat("Invalid media server returned: {0} -- ignoring", mediaServer.Url);
                    webClient.Dispose();
                }
            }

            // With no server left to probe, Update would wait for ever: the default is used at once.
            if (!_requests.Any())
            {
                SetBestMediaServer(new Uri(_mediaPathResolver.DefaultRemoteMediaPrefix));
                DoneFindingBestMediaServer();
            }
        }

        private void DoneFindingBestMediaServer()
        {
            // Dispose all remaining requests, in case some of them never returned
            foreach (var request in _requests)
            {
                // Errors are only logged here; requests still pending are disposed as well, which
                // abandons them.
                if (request.WebClient.Error != null)
                {
                    _logger.Warning("Not using " + request.Uri + " because it failed: " + request.WebClient.Error);
                }
                request.WebClient.Dispose();
            }

            _requests.Clear();

            // Callbacks run while the lock is held, with _bestMediaServer already set by the
            // caller just before.
            foreach (var callback in _callbacks)
            {
                callback(_bestMediaServer);
            }

            _callbacks.Clear();

            _findingBestServer.Reset();
        }

        protected override void Update()
        {
            base.Update();

            lock (_lock)
            {
                if (_bestMediaServer != null)
                {
                    return;
                }

                if (!_requests.Any())
                {
                    return;
                }

                // A request becomes a candidate once it has finished or received any data and has
                // no error, so a slow server that has started answering can win before it
                // finishes.
                var completed = _requests.Where(r => (r.WebClient.IsDone || r.WebClient.Progress > 0) && r.WebClient.Error == null).ToList();
                // Lower numbers mean higher priority, and the scan starts from 255, the largest
                // byte value. For example, candidates with priorities 2, 1, 1 and progress 0.9,
                // 0.3, 0.6 select the priority-1 request with progress 0.6.
                byte highestPriority = 255;
                foreach (var request in completed)
                {
                    if (request.Priority < highestPriority)
                    {
                        highestPriority = request.Priority;
                    }
                }
                Request best = completed.Where(x => x.Priority == highestPriority).OrderByDescending(r => r.WebClient.Progress).FirstOrDefault();
                // With no candidate yet, the search continues on the next Update unless the
                // fallback test below applies.
                if (best != null)
                {
                    SetBestMediaServer(best.Uri);
                    DoneFindingBestMediaServer();
                    return;
                }

                var now = _dateTime.Now;
                // Fallback happens only when every request has either finished with an error or
                // been running longer than MaxRequestDuration; one request still in time and
                // without error keeps the search going.
                if(_requests.All(r => (r.WebClient.IsDone && r.WebClient.Error != null) || (now - r.StartTime > MaxRequestDuration)))
                {
                    // Everything errored or timed out, so let's just fallback to the main server
                    var mediaServers = new StringBuilder();
                    for(int i = 0; i < _sessionData.MediaServerInfo.MediaServers.Count; i++)
                    {
                        mediaServers.Append(_sessionData.MediaServerInfo.MediaServers[i].Url);
                        if (i < _sessionData.MediaServerInfo.MediaServers.Count - 1)
                        {
                            mediaServers.Append(", ");
                        }
                    }
                    _logger.WarnFormat("All media servers errored or timed out, using default media server. Media servers tried: [{0}]", mediaServers.ToString());
                    SetBestMediaServer(new Uri(_mediaPathResolver.DefaultRemoteMediaPrefix));
                    DoneFindingBestMediaServer();
                }
            }
        }

        private void SetBestMediaServer(Uri bestMediaServer)
        {
            // Written both here and to the session, where MediaPathResolver reads its remote
            // prefix; null is stored in the session as an empty string.
            _bestMediaServer = bestMediaServer;

            string bestMediaServerString;
            if (bestMediaServer == null)
            {
                bestMediaServerString = string.Empty;
            }
            else
            {
                bestMediaServerString = bestMediaServer.ToString();
                _logger.DebugFormat("Using media server: {0}", bestMediaServerString);
            }
            _sessionData.MediaServerInfo.BestMediaServer = bestMediaServerString;
            _customDimensionsProvider.PopulateDimensions();
        }

        public void ClearBestMediaServer ()
        {
            lock (_lock) 
            {
                // Clearing makes the next GetBestMediaServer start a new search; a
                // MediaPathResolver that has already cached its prefix keeps it.
                SetBestMediaServer (null);
            }
        }

        public override void Dispose()
        {
            lock (_lock)
            {
                // Disposes outstanding probes; queued callbacks are not invoked here.
                foreach (var request in _requests)
                {
                    request.WebClient.Dispose();
                }
                _requests.Clear();
            }
        }

        private class Request
        {
            public IWebClient WebClient { get; set; }
            /// <summary>
            /// Every request of one search gets the same value, set in MakeServerRequests.
            /// </summary>
            public DateTime StartTime;
            public Uri Uri { get; set; }
            public byte Priority { get; set; }
        }
    }
}
