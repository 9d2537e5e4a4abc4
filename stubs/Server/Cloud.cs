// Stands in for the cloud REST API: OAuth tokens (POST /token, form body sent as one, else 400; password grant for the students of
// students.json, or refresh_token grant) and the
// calls under /manager/ made with "Authorization: Bearer <access token>" (401 for a token not issued or expired). Kept per user name under students/<user>/cloud/:
// student data (<key>.json), other posts as sent, one a line (<call>.jsonl), the place in sequence.json (position.txt).
// GET /manager/settings answers settings.json. Token lifetime: "tokenSeconds" in cloud.json (default 3600).
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using Newtonsoft.Json.Linq;

namespace StandIn
{
    public static class Cloud
    {
        private static readonly ConcurrentDictionary<string, string> AccessTokens = new ConcurrentDictionary<string, string>();
        private static readonly ConcurrentDictionary<string, string> RefreshTokens = new ConcurrentDictionary<string, string>();
        private static readonly ConcurrentDictionary<string, DateTime> Expiries = new ConcurrentDictionary<string, DateTime>();

        public static void Token(Exchange exchange)
        {
            if (!(exchange.Headers["Content-Type"] ?? "").StartsWith("application/x-www-form-urlencoded"))
            {
                exchange.Status = 400;
                exchange.Json(new JObject { { "error", "invalid_request" } });
                return;
            }
            var form = exchange.BodyText.Split('&').Select(p => p.Split(new[] { '=' }, 2))
                               .ToDictionary(p => p[0], p => p.Length > 1 ? WebUtility.UrlDecode(p[1]) : "");
            string user, grant;
            form.TryGetValue("grant_type", out grant);
            if (grant == "password" && File.Exists(exchange.Data("students.json")) && JArray.Parse(exchange.ReadData("students.json"))
                    .Any(s => (string)s["UserName"] == Field(form, "username") && (string)s["Password"] == Field(form, "password")))
            {
                user = form["username"];
            }
            else if (grant != "refresh_token" || !form.ContainsKey("refresh_token") || !RefreshTokens.TryRemove(form["refresh_token"], out user))
            {
                exchange.Status = 400;
                exchange.Json(new JObject { { "error", "invalid_grant" } });
                return;
            }
            var access = Guid.NewGuid().ToString("N");
            var refresh = Guid.NewGuid().ToString("N");
            AccessTokens[access] = user;
            RefreshTokens[refresh] = user;
            var settings = File.Exists(exchange.Data("cloud.json")) ? JObject.Parse(exchange.ReadData("cloud.json")) : new JObject();
            Expiries[access] = DateTime.UtcNow.AddSeconds((int?)settings["tokenSeconds"] ?? 3600);
            exchange.Json(new JObject
            {
                { "access_token", access }, { "refresh_token", refresh }, { "token_type", "bearer" },
                { "expires_in", (int?)settings["tokenSeconds"] ?? 3600 }, { "userName", user }
            });
        }

        private static string Field(System.Collections.Generic.Dictionary<string, string> form, string name)
        {
            string value;
            return form.TryGetValue(name, out value) ? value : null;
        }

        /// <summary>The user the bearer token was issued to; null (and 401) when it is unknown or its lifetime is over.</summary>
        private static string User(Exchange exchange)
        {
            var header = exchange.Headers["Authorization"] ?? "";
            string user;
            if (header.StartsWith("Bearer ") && AccessTokens.TryGetValue(header.Substring(7), out user) && Expiries[header.Substring(7)] > DateTime.UtcNow)
            {
                return user;
            }
            exchange.Status = 401;
            return null;
        }

        private static string StudentDataFile(Exchange exchange, string user)
        {
            return Path.Combine(Folder(exchange, user), Path.GetFileName(exchange.Path.Substring("/manager/studentdata/".Length)) + ".json");
        }

        private static string Folder(Exchange exchange, string user)
        {
            var folder = exchange.Data(Path.Combine("students", user, "cloud"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>GET /manager/studentdata/&lt;key&gt; (the value stored, or nothing), nextactivity (the sequence's
        /// activities in turn), settings.</summary>
        public static void Get(Exchange exchange)
        {
            var user = User(exchange);
            if (user == null)
            {
                return;
            }
            if (exchange.Path.StartsWith("/manager/studentdata/"))
            {
                var file = StudentDataFile(exchange, user);
                exchange.Text(File.Exists(file) ? File.ReadAllText(file) : "", "application/json");
            }
            else if (exchange.Path == "/manager/nextactivity")
            {
                var sequence = JArray.Parse(exchange.ReadData("sequence.json"));
                var position = Path.Combine(Folder(exchange, user), "position.txt");
                var at = File.Exists(position) ? int.Parse(File.ReadAllText(position)) : 0;
                File.WriteAllText(position, ((at + 1) % sequence.Count).ToString());
                exchange.Json(sequence[at]);
            }
            else if (exchange.Path == "/manager/settings" && File.Exists(exchange.Data("settings.json")))
            {
                exchange.Text(exchange.ReadData("settings.json"), "application/json");
            }
            else
            {
                exchange.Status = 404;
            }
        }

        /// <summary>POST /manager/studentdata/&lt;key&gt; stores the body as sent; other posts are added to &lt;call&gt;.jsonl.</summary>
        public static void Post(Exchange exchange)
        {
            var user = User(exchange);
            if (user != null && exchange.Path.StartsWith("/manager/studentdata/"))
            {
                File.WriteAllBytes(StudentDataFile(exchange, user), exchange.Body);
            }
            else if (user != null)
            {
                var call = Path.GetFileName(exchange.Path.Substring("/manager/".Length));
                File.AppendAllText(Path.Combine(Folder(exchange, user), call + ".jsonl"), exchange.BodyText + Environment.NewLine);
            }
        }
    }
}
