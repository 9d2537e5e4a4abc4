using Lanvania.Common.Tasks;
using Lanvania.Interface.WireEntities;

namespace Lanvania.Interface.Framework
{
    /// <summary>
    /// Sends batches of log entries to the server.
    /// </summary>
    public interface ILogTransmitter
    {
        /// <summary>False while a batch is being sent or no server is known.</summary>
        bool ReadyToSend { get; }

        /// <summary>Sends the entries; the task faults when the server did not take them.</summary>
        Task TransmitLogEntries(LogEntry[] entries);
    }
}
