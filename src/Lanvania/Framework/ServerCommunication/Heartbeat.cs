/*
 * Builds a JSON heartbeat body, leaving out each optional field that is still at its default, and
 * posts it without waiting. A failed or rejected post only logs a warning.
 */
using System;
using Lanvania.Common.Tasks;
using Lanvania.Interface.Framework;
using Lanvania.Interface.Primitives;
using Newtonsoft.Json.Linq;

namespace Lanvania.Framework.ServerCommunication
{
    /// <summary>
    /// Posts each heartbeat of the session to &lt;ManagerApi&gt;heartbeat as JSON: the session id and
    /// elapsed seconds, plus whichever of status, start and end time, product and prescribed seconds
    /// the beat carries.
    /// </summary>
    public class Heartbeat : IHeartbeat
    {
        private readonly IRestClientFactory _restClientFactory;
        private readonly ICloudUrlProvider _cloudUrlProvider;
        private readonly ISessionData _sessionData;
        private readonly ILogger _logger;

        public Heartbeat(IRestClientFactory restClientFactory, ICloudUrlProvider cloudUrlProvider, ISessionData sessionData, ILogger logger)
        {
            _restClientFactory = restClientFactory;
            _cloudUrlProvider = cloudUrlProvider;
            _sessionData = sessionData;
            _logger = logger;
        }

        public void SendHeartbeat(int elapsedSeconds, SessionEndingStatus? status = null, DateTime startTime = default(DateTime),
                                  DateTime endTime = default(DateTime), string product = null, int prescribedSeconds = 0)
        {
            // The session id and the elapsed seconds are always sent, even when zero.
            var beat = new JObject { { "sessionId", _sessionData.SessionId.ToString() }, { "elapsedSeconds", elapsedSeconds } };
            // The enum's name is sent as text.
            if (status != null) beat["status"] = status.ToString();
            // default(DateTime) stands for "not given", so a start or end time equal to it is
            // never sent.
            if (startTime != default(DateTime)) beat["startTime"] = startTime;
            if (endTime != default(DateTime)) beat["endTime"] = endTime;
            if (product != null) beat["product"] = product;
            // A prescribed time of 0 is left out, the same as one not given.
            if (prescribedSeconds != 0) beat["prescribedSeconds"] = prescribedSeconds;

            // Joining keeps the base's last path segment only when the base ends in a slash: a
            // base ending in "/api/" gives "/api/heartbeat", while one ending in "/api" gives
            // "/heartbeat". The call returns before the post finishes.
            _restClientFactory.Create(HttpVerb.Post, new Uri(_cloudUrlProvider.ManagerApi, "heartbeat").ToString(), beat.ToString(Newtonsoft.Json.Formatting.None))
                .Execute()
                .ContinueWith(t =>
                {
                    // A faulted task short-circuits the test, so Result is read only when the
                    // request completed; nothing is retried.
                    if (t.IsFaulted || !t.Result.IsSuccess)
                    {
                        _logger.Warning("Heartbeat was not accepted.");
                    }
                });
        }
    }
}
