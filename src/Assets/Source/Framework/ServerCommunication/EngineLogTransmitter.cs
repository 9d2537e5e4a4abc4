/*
 * Sends one batch of log entries to the engine through the proxy and turns the proxy's success and
 * failure callbacks into a task. ReadyToSend is false from the moment a batch is handed over until
 * either callback runs, so a caller that checks it before each call keeps at most one batch in
 * flight.
 */
using Lanvania.Common.Tasks;
using Lanvania.Interface.Framework;
using Lanvania.Interface.WireEntities;
using Lanvania.Services.RequestsAndResponses;

namespace Assets.Source.Framework.ServerCommunication
{
    /// <summary>
    /// Sends log entries to the engine in a <see cref="LogRequest"/>, one batch at a time.
    /// </summary>
    public class EngineLogTransmitter : ILogTransmitter
    {
        private readonly IEngineProxy _engineProxy;
        private bool _sending;

        public EngineLogTransmitter(IEngineProxy engineProxy)
        {
            _engineProxy = engineProxy;
        }

        public bool ReadyToSend
        {
            get { return !_sending; }
        }

        public Task TransmitLogEntries(LogEntry[] entries)
        {
            // The task completes only when the proxy calls back; a success carries no value, so
            // the task is completed with null.
            var tcs = new TaskCompletionSource<object>();
            _sending = true;
            _engineProxy.ProcessRequest(new LogRequest { Entries = entries },
                                        responses =>
                                        {
                                            _sending = false;
                                            tcs.SetResult(null);
                                        },
                                        exception =>
                                        {
                                            _sending = false;
                                            tcs.SetException(exception);
                                        });
            return tcs.Task;
        }
    }
}
