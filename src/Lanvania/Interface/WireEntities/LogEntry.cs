using System;

namespace Lanvania.Interface.WireEntities
{
    /// <summary>
    /// One log record as it is kept on the device and sent to the server.
    /// </summary>
    public class LogEntry
    {
        public string Message { get; set; }
        public string Exception { get; set; }
        public int ThreadId { get; set; }
        public DateTime TimeStamp { get; set; }
        public string Username { get; set; }
        public string SiteCode { get; set; }
        public string EngineAddress { get; set; }
        public Severity Severity { get; set; }
        public Platform? Platform { get; set; }
        public int? Measurement { get; set; }
        public string Version { get; set; }
        public string DeviceId { get; set; }
    }
}
