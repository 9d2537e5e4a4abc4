// Stand-in for the Unity engine's web requests (UnityEngine.Networking): GET, or another method with a body and
// request headers, over HTTP(S) with an HttpClient, file://
// from disk, each on a thread of its own; the state is polled as in the engine. Host names listed in
// <persistentDataPath>/hosts.json ({"name": "host:port"}) are sent to that address instead, as a hosts file would.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public byte[] data { get; internal set; }

        public string text
        {
            get { return data == null ? null : System.Text.Encoding.UTF8.GetString(data); }
        }
    }

    public class DownloadHandlerBuffer : DownloadHandler
    {
    }

    public class UploadHandlerRaw
    {
        public UploadHandlerRaw(byte[] data)
        {
            this.data = data;
        }

        public byte[] data { get; private set; }
    }

    public class UnityWebRequestAsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }

        public bool isDone
        {
            get { return webRequest.isDone; }
        }
    }

    public class UnityWebRequest : IDisposable
    {
        private volatile bool _done;
        private volatile string _error;
        private float _progress;
        private System.Threading.CancellationTokenSource _cancel = new System.Threading.CancellationTokenSource();

        public UnityWebRequest(string url)
        {
            this.url = url;
            redirectLimit = 32;
            // A bare constructor attaches a plain DownloadHandler here, so data can be read after
            // any request; in Unity, a request built with only a url has no download handler.
            downloadHandler = new DownloadHandler();
        }

        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandlerRaw uploadHandler) : this(url)
        {
            this.method = method;
            this.downloadHandler = downloadHandler;
            this.uploadHandler = uploadHandler;
        }

        public string method { get; set; } = "GET";
        public UploadHandlerRaw uploadHandler { get; set; }
        private readonly Dictionary<string, string> _requestHeaders = new Dictionary<string, string>();

        public void SetRequestHeader(string name, string value)
        {
            _requestHeaders[name] = value;
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri);
        }

        public string url { get; private set; }
        public int redirectLimit { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public long responseCode { get; private set; }
        public bool isDone { get { return _done; } }
        public string error { get { return _error; } }
        public float downloadProgress { get { return _progress; } }
        private Dictionary<string, string> _headers;

        public Dictionary<string, string> GetResponseHeaders()
        {
            return _headers;
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            new System.Threading.Thread(() => Fetch(_cancel.Token)) { IsBackground = true }.Start();
            return new UnityWebRequestAsyncOperation { webRequest = this };
        }

        private static Uri Resolve(Uri uri)
        {
            var hosts = Path.Combine(Application.persistentDataPath, "hosts.json");
            if (uri.IsFile || !File.Exists(hosts)) return uri;
            var map = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(hosts));
            string address;
            return map.TryGetValue(uri.Host, out address) ? new Uri(uri.Scheme + "://" + address + uri.PathAndQuery) : uri;
        }

        private void Fetch(System.Threading.CancellationToken token)
        {
            try
            {
                var uri = Resolve(new Uri(url));
                if (uri.IsFile)
                {
                    if (!File.Exists(uri.LocalPath))
                    {
                        _error = "Cannot connect to destination host";
                        return;
                    }
                    downloadHandler.data = File.ReadAllBytes(uri.LocalPath);
                    responseCode = 200;
                    _progress = 1f;
                    return;
                }
                var handler = new HttpClientHandler { AllowAutoRedirect = redirectLimit > 0 };
                if (redirectLimit > 0) handler.MaxAutomaticRedirections = redirectLimit;
                var message = new HttpRequestMessage(new HttpMethod(method), uri);
                if (uploadHandler != null) message.Content = new ByteArrayContent(uploadHandler.data);
                foreach (var header in _requestHeaders)
                {
                    if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value) && message.Content != null)
                        message.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
                using (var client = new HttpClient(handler))
                using (var response = client.SendAsync(message, HttpCompletionOption.ResponseHeadersRead, token).Result)
                {
                    responseCode = (long)response.StatusCode;
                    _headers = response.Headers.Concat(response.Content.Headers).ToDictionary(h => h.Key.ToUpperInvariant(), h => string.Join(", ", h.Value));
                    if (responseCode >= 300 && responseCode < 400)
                    {
                        _error = "Redirect limit exceeded";
                        return;
                    }
                    if (responseCode >= 400)
                    {
                        _error = "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase;
                        return;
                    }
                    var total = response.Content.Headers.ContentLength ?? 0;
                    var buffer = new MemoryStream();
                    using (var stream = response.Content.ReadAsStreamAsync(token).Result)
                    {
                        var chunk = new byte[16384];
                        int read;
                        while ((read = stream.Read(chunk, 0, chunk.Length)) > 0)
                        {
                            buffer.Write(chunk, 0, read);
                            if (total > 0) _progress = Math.Min(0.99f, (float)buffer.Length / total);
                        }
                    }
                    downloadHandler.data = buffer.ToArray();
                    _progress = 1f;
                }
            }
            catch (Exception e)
            {
                _error = e is AggregateException ? e.InnerException.Message : e.Message;
            }
            finally
            {
                _done = true;
            }
        }

        public void Abort()
        {
            _cancel.Cancel();
        }

        public void Dispose()
        {
            _cancel.Cancel();
        }
    }

    /// <summary>The engine's audio decoding: an Ogg Vorbis clip's rate and channels from its identification header and
    /// its length from the last page's granule position. Other data gives an empty clip.</summary>
    public static class DownloadHandlerAudioClip
    {
        public static AudioClip GetContent(UnityWebRequest www)
        {
            var data = www.downloadHandler.data ?? new byte[0];
            int channels = 0, rate = 0;
            long samples = 0;
            for (int p = 0; p + 27 <= data.Length && data[p] == 'O' && data[p + 1] == 'g' && data[p + 2] == 'g' && data[p + 3] == 'S';)
            {
                long granule = BitConverter.ToInt64(data, p + 6);
                int segments = data[p + 26], size = 0;
                for (int i = 0; i < segments && p + 27 + i < data.Length; i++) size += data[p + 27 + i];
                int body = p + 27 + segments;
                if (rate == 0 && body + 16 <= data.Length && data[body] == 1 && data[body + 1] == 'v')
                {
                    channels = data[body + 11];
                    rate = BitConverter.ToInt32(data, body + 12);
                }
                if (granule > samples) samples = granule;
                p = body + size;
            }
            return AudioClip.Create(Path.GetFileNameWithoutExtension(www.url), (int)samples, channels, rate, false);
        }
    }
}

namespace UnityEngine.Networking
{
    /// <summary>The engine's movie loading: a movie texture over the downloaded data (no frames decoded).</summary>
    public static class DownloadHandlerMovieTexture
    {
        public static MovieTexture GetContent(UnityWebRequest www)
        {
            return www.downloadHandler.data == null ? null : new MovieTexture { name = System.IO.Path.GetFileNameWithoutExtension(www.url) };
        }
    }
}
