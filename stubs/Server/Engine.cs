// Stands in for the local "engine" server: answers the game's Agatha request batches (POST /engine).
// Body: [{"Type":"<request class>","Body":{...}}, ...]; reply: [{"Type":"<response class>","Body":{...}}, ...].
// To answer a new request, add it to Requests: request class name -> (request body, exchange) -> (response class, body).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace StandIn
{
    public static class Engine
    {
        public static readonly Dictionary<string, Func<JObject, Exchange, Tuple<string, JToken>>> Requests =
            new Dictionary<string, Func<JObject, Exchange, Tuple<string, JToken>>>
        {
            { "SingleSignOnDetailsRequest", (r, x) => Answer("SingleSignOnDetailsResponse", JObject.Parse(x.ReadData("sso.json"))) },
            { "ListMediaServersByTokenRequest", (r, x) => Answer("ListInstitutionMediaServersResponse", JObject.Parse(x.ReadData("mediaservers.json"))) },
            { "StartStudentRequest", StartStudent },
            { "StoreRecordingsRequest", StoreRecordings },
            { "SaveActivityProgressRequest", SaveActivityProgress },
            { "EndSessionRequest", EndSession },
            { "GetNextActivityRequest", GetNextActivity },
            { "LogRequest", Log },
        };

        public static void Handle(Exchange exchange)
        {
            var replies = new JArray();
            foreach (JObject request in JArray.Parse(exchange.BodyText))
            {
                var type = (string)request["Type"];
                if (!Requests.ContainsKey(type))
                {
                    throw new InvalidOperationException("The engine does not know " + type);
                }
                var answer = Requests[type]((JObject)request["Body"] ?? new JObject(), exchange);
                replies.Add(new JObject { { "Type", answer.Item1 }, { "Body", answer.Item2 } });
            }
            exchange.Json(replies);
        }

        private static Tuple<string, JToken> Answer(string type, JToken body = null)
        {
            return Tuple.Create(type, body ?? new JObject());
        }

        /// <summary>The folder of the student the request's token names ("anonymous" without one).</summary>
        private static string StudentFolder(JObject request, Exchange exchange)
        {
            var token = (string)request["Token"];
            var name = string.IsNullOrEmpty(token) ? "anonymous" : Convert.ToHexString(Convert.FromBase64String(token));
            var folder = exchange.Data(Path.Combine("students", name));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// A student of students.json with the right password gets a session token (the user name's
        /// bytes); anyone else an answer without one.
        /// </summary>
        private static Tuple<string, JToken> StartStudent(JObject request, Exchange exchange)
        {
            var name = (string)request["UserName"];
            var student = JArray.Parse(exchange.ReadData("students.json"))
                .FirstOrDefault(s => (string)s["UserName"] == name && (string)s["Password"] == (string)request["Password"]);
            return Answer("StartStudentResponse", student == null ? new JObject()
                : new JObject { { "Token", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(name)) } });
        }

        private static Tuple<string, JToken> StoreRecordings(JObject request, Exchange exchange)
        {
            var folder = Path.Combine(StudentFolder(request, exchange), "recordings");
            Directory.CreateDirectory(folder);
            foreach (var recording in request["Recordings"] ?? new JArray())
            {
                File.WriteAllBytes(Path.Combine(folder, Path.GetFileName((string)recording["RecordingName"])),
                                   Convert.FromBase64String((string)recording["RawAudioData"]));
            }
            return Answer("StoreRecordingsResponse");
        }

        private static Tuple<string, JToken> SaveActivityProgress(JObject request, Exchange exchange)
        {
            var path = Path.Combine(StudentFolder(request, exchange), "progress.json");
            var progress = File.Exists(path) ? JObject.Parse(File.ReadAllText(path)) : new JObject();
            foreach (var item in request["ActivitySavedData"] ?? new JArray())
            {
                progress[(string)item["Key"]] = item["Value"];
            }
            File.WriteAllText(path, progress.ToString());
            return Answer("SaveActivityProgressResponse");
        }

        private static Tuple<string, JToken> EndSession(JObject request, Exchange exchange)
        {
            File.AppendAllText(Path.Combine(StudentFolder(request, exchange), "sessions.txt"),
                               DateTime.UtcNow.ToString("o") + " ended: " + request["Status"] + Environment.NewLine);
            return Answer("EndSessionResponse");
        }

        /// <summary>Keeps the game's uploaded log entries as sent, one a line, in logs.jsonl.</summary>
        private static Tuple<string, JToken> Log(JObject request, Exchange exchange)
        {
            foreach (var entry in request["Entries"] ?? new JArray())
            {
                File.AppendAllText(exchange.Data("logs.jsonl"), entry.ToString(Newtonsoft.Json.Formatting.None) + Environment.NewLine);
            }
            return Answer("LogResponse");
        }

        /// <summary>
        /// Keeps the finished activity's results as sent, then answers the next entry of sequence.json
        /// (it starts over after the last one).
        /// </summary>
        private static Tuple<string, JToken> GetNextActivity(JObject request, Exchange exchange)
        {
            var folder = StudentFolder(request, exchange);
            File.AppendAllText(Path.Combine(folder, "completed.jsonl"), request.ToString(Newtonsoft.Json.Formatting.None) + Environment.NewLine);
            var sequence = JArray.Parse(exchange.ReadData("sequence.json"));
            var positionPath = Path.Combine(folder, "position.txt");
            var position = File.Exists(positionPath) ? int.Parse(File.ReadAllText(positionPath)) : 0;
            File.WriteAllText(positionPath, ((position + 1) % sequence.Count).ToString());
            return Answer("GetNextActivityResponse", sequence[position % sequence.Count]);
        }
    }
}
