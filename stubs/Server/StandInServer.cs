// Stands in for the game's servers: one HTTP listener on 127.0.0.1 and one route table.
// To add routes, add entries to Routes ("METHOD /path" -> handler; a key ending in "/" serves everything under it).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;

namespace StandIn
{
    public class StandInServer : IDisposable
    {
        public static readonly Dictionary<string, Action<Exchange>> Routes = new Dictionary<string, Action<Exchange>>
        {
            { "POST /engine", Engine.Handle },
            // Heartbeats of the sessions, kept as sent, one a line.
            { "POST /manager/heartbeat", x => File.AppendAllText(x.Data("heartbeats.jsonl"), x.BodyText + Environment.NewLine) },
            { "GET /media/", Media.Handle },
            // The privacy policy the pause screen's privacy overlay shows.
            { "GET /privacypolicy.txt", x => x.Text(x.ReadData("privacypolicy.txt")) },
            { "POST /token", Cloud.Token },
            { "GET /manager/", Cloud.Get },
            { "POST /manager/", Cloud.Post },
        };

        private readonly HttpListener _listener = new HttpListener();
        private readonly string _dataFolder;
        private Thread _thread;

        public StandInServer(int port, string dataFolder)
        {
            Address = "127.0.0.1:" + port;
            _dataFolder = Path.GetFullPath(dataFolder);
            _listener.Prefixes.Add("http://" + Address + "/");
        }

        /// <summary>host:port the server answers on.</summary>
        public string Address { get; private set; }

        public void Start()
        {
            _listener.Start();
            _thread = new Thread(Serve) { IsBackground = true };
            _thread.Start();
        }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    Answer(context);
                }
                catch (Exception e) when (e is ObjectDisposedException || e is HttpListenerException)
                {
                    // The server was stopped, or the caller hung up, while this request was answered.
                }
            }
        }

        private void Answer(HttpListenerContext context)
        {
            var exchange = new Exchange(context.Request, _dataFolder, Address);
            try
            {
                var handler = Find(exchange.Method + " " + exchange.Path);
                if (handler == null)
                {
                    exchange.Status = 404;
                }
                else
                {
                    handler(exchange);
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(exchange.Method + " " + exchange.Path + ": " + e);
                exchange.Status = 500;
                exchange.Text(e.Message);
            }
            Console.WriteLine(exchange.Method + " " + exchange.Path + " -> " + exchange.Status);
            var response = context.Response;
            response.StatusCode = exchange.Status;
            response.ContentType = exchange.ContentType;
            var reply = exchange.Reply ?? new byte[0];
            response.ContentLength64 = reply.Length;
            response.OutputStream.Write(reply, 0, reply.Length);
            response.Close();
        }

        /// <summary>The exact route, else the longest route ending in "/" that the key starts with.</summary>
        private static Action<Exchange> Find(string key)
        {
            Action<Exchange> handler;
            if (Routes.TryGetValue(key, out handler))
            {
                return handler;
            }
            return Routes.Where(r => r.Key.EndsWith("/") && key.StartsWith(r.Key))
                         .OrderByDescending(r => r.Key.Length).Select(r => r.Value).FirstOrDefault();
        }

        public void Dispose()
        {
            if (_listener.IsListening)
            {
                _listener.Stop();
            }
            _listener.Close();
            // A request being answered finishes before the caller goes on (and, say, removes the data folder).
            if (_thread != null) _thread.Join(5000);
        }
    }
}
