/*
 * Sends every log call to the engine console at the matching severity; Debug and Info both appear
 * as plain messages.
 */
using Lanvania.Interface.Framework;

namespace Uniject.Impl
{
    /// <summary>
    /// <see cref="ILogger"/> writing to the engine's console log.
    /// </summary>
    public class UnityLogger : ILogger
    {
        public void Debug(string message) { UnityEngine.Debug.Log(message); }
        /// <summary>
        /// The formatting overloads use string.Format, so a brace in the message that is not a
        /// valid placeholder throws FormatException.
        /// </summary>
        public void DebugFormat(string message, params object[] args) { UnityEngine.Debug.Log(string.Format(message, args)); }
        public void Info(string message, bool forceUpload = false) { UnityEngine.Debug.Log(message); }
        public void InfoFormat(string message, params object[] args) { UnityEngine.Debug.Log(string.Format(message, args)); }
        public void Warning(string message) { UnityEngine.Debug.LogWarning(message); }
        public void WarnFormat(string message, params object[] args) { UnityEngine.Debug.LogWarning(string.Format(message, args)); }
        public void Error(string message) { UnityEngine.Debug.LogError(message); }
        public void ErrorFormat(string message, params object[] args) { UnityEngine.Debug.LogError(string.Format(message, args)); }

        public void ForceLogToEngine(LogLevel logLevel, string message, int? measurement = null)
        {
            // None is logged as an error, like Error itself; every level other than Warn, such as
            // Info or Debug, becomes a plain message.
            if (logLevel == LogLevel.None || logLevel == LogLevel.Error) Error(message);
            else if (logLevel == LogLevel.Warn) Warning(message);
            else Debug(message);
        }
    }
}
