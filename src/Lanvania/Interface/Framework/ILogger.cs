using System;

namespace Lanvania.Interface.Framework
{
    /// <summary>
    /// The game's log: entries at or below the configured level are kept and sent to the server.
    /// </summary>
    public interface ILogger
    {
        void Debug(string message);
        void DebugFormat(string message, params object[] args);
        void Info(string message, bool forceUpload = false);
        void InfoFormat(string message, params object[] args);
        void Warning(string message);
        void WarnFormat(string message, params object[] args);
        void Error(string message);
        void ErrorFormat(string message, params object[] args);
        void ForceLogToEngine(LogLevel logLevel, string message, int? measurement = null);
    }
}
