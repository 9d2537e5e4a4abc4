/*
 * Sends each log call to a fixed console logger and to an optional Target, after one pass through
 * the optional Transformer. Both properties can be set at any time; until Target is set, messages
 * reach only the console.
 */
using Lanvania.Interface.Framework;

namespace Lanvania.Framework
{
    /// <summary>
    /// The program's logger: writes each message to the console log and, once <see cref="LoggingModule.Finisher"/>
    /// has run, passes it through the transformer to the upload log as well.
    /// </summary>
    public class ForwardingLogger : ILogger
    {
        private readonly ILogger _console;

        public ForwardingLogger(ILogger console)
        {
            _console = console;
        }

        public ILogger Target { get; set; }

        public ILogTransformer Transformer { get; set; }

        private string Transform(string message)
        {
            // With no transformer the message passes unchanged.
            return Transformer == null ? message : Transformer.Transform(message);
        }

        public void Debug(string message)
        {
            // The message is transformed once, so the console and the target get the same text.
            message = Transform(message);
            _console.Debug(message);
            if (Target != null) Target.Debug(message);
        }

        public void Info(string message, bool forceUpload = false)
        {
            message = Transform(message);
            // forceUpload goes to both loggers as given.
            _console.Info(message, forceUpload);
            if (Target != null) Target.Info(message, forceUpload);
        }

        public void Warning(string message)
        {
            message = Transform(message);
            _console.Warning(message);
            if (Target != null) Target.Warning(message);
        }

        public void Error(string message)
        {
            message = Transform(message);
            _console.Error(message);
            if (Target != null) Target.Error(message);
        }

        public void ForceLogToEngine(LogLevel logLevel, string message, int? measurement = null)
        {
            message = Transform(message);
            _console.ForceLogToEngine(logLevel, message, measurement);
            // The measurement is passed on unchanged, null included.
            if (Target != null) Target.ForceLogToEngine(logLevel, message, measurement);
        }

        /// <summary>
        /// The text is formatted before the transform; a format string that does not match its
        /// arguments throws FormatException, and then nothing is logged.
        /// </summary>
        public void DebugFormat(string message, params object[] args) { Debug(string.Format(message, args)); }
        /// <summary>
        /// Always logs with forceUpload false.
        /// </summary>
        public void InfoFormat(string message, params object[] args) { Info(string.Format(message, args)); }
        public void WarnFormat(string message, params object[] args) { Warning(string.Format(message, args)); }
        public void ErrorFormat(string message, params object[] args) { Error(string.Format(message, args)); }
    }
}
