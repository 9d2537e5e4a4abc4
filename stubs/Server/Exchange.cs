// Stands in for the game's servers: one request and the reply a route handler builds for it.
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using Newtonsoft.Json;

namespace StandIn
{
    public class Exchange
    {
        public Exchange(HttpListenerRequest request, string dataFolder, string address)
        {
            Method = request.HttpMethod;
            Path = WebUtility.UrlDecode(request.Url.AbsolutePath);
            Query = request.QueryString;
            Headers = request.Headers;
            DataFolder = dataFolder;
            Address = address;
            using (var body = new MemoryStream())
            {
                request.InputStream.CopyTo(body);
                Body = body.ToArray();
            }
        }

        public string Method { get; private set; }
        public string Path { get; private set; }
        public NameValueCollection Query { get; private set; }
        public NameValueCollection Headers { get; private set; }
        public byte[] Body { get; private set; }
        public string BodyText { get { return Encoding.UTF8.GetString(Body); } }
        /// <summary>The server's data folder (absolute).</summary>
        public string DataFolder { get; private set; }
        /// <summary>host:port the server answers on.</summary>
        public string Address { get; private set; }

        public int Status = 200;
        public string ContentType = "application/json";
        public byte[] Reply;

        /// <summary>Full path of a file in the data folder.</summary>
        public string Data(string relativePath)
        {
            return System.IO.Path.Combine(DataFolder, relativePath);
        }

        /// <summary>Text of a data file with "{server}" replaced by this server's host:port.</summary>
        public string ReadData(string relativePath)
        {
            return File.ReadAllText(Data(relativePath)).Replace("{server}", Address);
        }

        public void Json(object value)
        {
            Text(JsonConvert.SerializeObject(value), "application/json");
        }

        public void Text(string text, string contentType = "text/plain")
        {
            ContentType = contentType;
            Reply = Encoding.UTF8.GetBytes(text);
        }
    }
}
