/*
 * Sends a batch of log entries in one array.
 */
using Agatha.Common;
using Lanvania.Interface.WireEntities;

namespace Lanvania.Services.RequestsAndResponses
{
    public class LogRequest : Request
    {
        public LogEntry[] Entries { get; set; }
    }
}
