/*
 * Collects log entries in a process-wide in-memory queue and uploads them through a log
 * transmitter. Failed uploads are retried with a backoff kept in preferences, and an XML file
 * carries unsent entries between runs. The ILogger methods filter by a level threshold and build
 * LogEntry records stamped with user, site, engine, platform, version and device. Each record is
 * appended to the static UploadQueue under a lock. On every Update with network reachability,
 * Upload snapshots the queue, sends it and, on success, removes exactly the part it sent. Disposal
 * saves the remaining entries to disk, and construction reloads and deletes that file.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Serialization;
using Lanvania.Common;
using Lanvania.Common.Tasks;
using Lanvania.Interface.Enum;
using Lanvania.Interface.Factory;
using Lanvania.Interface.Framework;
using Lanvania.Interface.Primitives;
using Lanvania.Interface.WireEntities;
using Lanvania.Framework.ServerCommunication;
using Assets.Source.Framework.ServerCommunication;

namespace Lanvania.Framework
{
    public class UploadLogger : ComponentBase, ILogger
    {
        /// <summary>
        /// Shared by every instance and locked while taking snapshots and making changes. Entries
        /// are only appended at the end and removed from the front, so upload and save can remove a
        /// snapshot with RemoveRange(0, n) while later entries stay.
        /// </summary>
        protected static List<LogEntry> UploadQueue = new List<LogEntry>();

        public static void ClearUploadQueue()
        {
            UploadQueue.Clear();
        }

        public static int UploadQueueCount => UploadQueue.Count;

        /// <summary>
        /// Set when the queue gains entries that are not yet on disk. It is cleared after an upload
        /// or save only if nothing was added since that snapshot was taken.
        /// </summary>
        protected static bool UploadQueueNeedsSaving;

        protected LogLevel _logLevelThreshold = LogLevel.Warn;

        private const string LogName = "Unity";
        private const string LogFileName = "Log.xml";
        private const int DefaultMaxCacheEntries = 500;
        private const int DefaultNumEntriesToHoldBeforeSending = 0;
        private const string DefaultAppName = "IL.Unity";
        private const int RandomSeedMs = 5000;
        private const int MinWaitBeforeSendMs = 0;

        public const int RetryBackoffSteps = 13;
        public const int RetryBackoffEndTimeMs = 10 * 60 * 1000; // 10 mins

        /// <summary>
        /// With the default of 0, Upload sends as soon as the queue holds at least one entry.
        /// </summary>
        private readonly int _numEntriesToHoldBeforeSending = 0;
        private readonly int _maxCacheEntries = DefaultMaxCacheEntries;
        private readonly double _waitBeforeSendPeriodMs;
        private readonly ILogger _logger;
        private readonly IPreferences _preferences;
        private readonly IApplication _application;
        private readonly IFile _file;
        private readonly IAuthenticationInfo _authenticationInfo;

        private readonly ILogTransmitter _logTransmitter;
        protected string _appname = string.Empty;
        private readonly bool _readyToLog;

        public UploadLogger(GameObjectBase gameObject, IRandomFactory rand, IPreferences preferences, ILogTransmitter logTransmitter, IApplication application, ILogger logger, IFile file, IAuthenticationInfo authenticationInfo)
            : base(gameObject)
        {

            // Base period handed to RetryBackoff, drawn per instance from rand with RandomSeedMs
            // and offset by MinWaitBeforeSendMs.
            _waitBeforeSendPeriodMs = MinWaitBeforeSendMs + rand.Next(RandomSeedMs);
            _numEntriesToHoldBeforeSending = DefaultNumEntriesToHoldBeforeSending;
            _maxCacheEntries = DefaultMaxCacheEntries;
            _appname = DefaultAppName;
            _application = application;
            _preferences = preferences;
            _logger = logger;
            _file = file;
            _authenticationInfo = authenticationInfo;

            _logTransmitter = logTransmitter;
            
            if (_application.IsWebPlayer)
            {
                string absoluteUrl = _application.AbsoluteUrl;
                _logger.DebugFormat("UploadLogger: SrcValue: {0}, AbsoluteUrl: '{1}'", _application.SrcValue, absoluteUrl);
                
                if (_preferences.GetBoolean("DebugLogging"))
                {
                    _logLevelThreshold = LogLevel.Debug;
                    _logger.Debug("UploadLogger: Setting log level threshold to debug.");
                }
            }

            // _readyToLog is decided only here. Without an engine address or a cloud site code at
            // construction, entries still queue but this instance never uploads them.
            if (!string.IsNullOrEmpty(_preferences.GetString("EngineAddress")) || !string.IsNullOrEmpty(_preferences.GetString("CloudSiteCode")))
            {
                _readyToLog = true;
            }

            // Applies on every platform, not only inside the web player branch above.
            if (_preferences.HasKey("DebugLogging") && _preferences.GetBoolean("DebugLogging"))
            {
                _logLevelThreshold = LogLevel.Debug;
            }

            // Runs last so the threshold is final before it filters the loaded entries.
            LoadFromPersistentStorage();
        }

        public int MaxCacheEntries => _maxCacheEntries;
        public string AppName => _appname;

        bool IsDisposed { get; set; }

        public override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Saving happens only on the first explicit dispose. IsDisposed is set in finally, so a
        /// save that throws is not retried by a later call.
        /// </summary>
        protected virtual void Dispose(bool isDisposing)
        {
            try
            {
               if (!IsDisposed && isDisposing)
                {
                    SaveToPersistentStorage();
                }
            }
            finally
            {
                IsDisposed = true;
            }
        }
        protected override void Update()
        {
            base.Update();

            // Upload is attempted every frame while any network is reachable; its own guards
            // decide whether a send actually starts.
            if (_application.InternetReachability != NetworkReachability.None)
            {
                Upload();
            }
        }

        private void Upload()
        {
            // Returns early unless logging is ready, the queue holds more than
            // _numEntriesToHoldBeforeSending entries and the transmitter reports ReadyToSend.
            if (!_readyToLog || !UploadQueue.Any() || UploadQueue.Count <= _numEntriesToHoldBeforeSending || !_logTransmitter.ReadyToSend)
                return;

            var retryWaitPeriodStep = 0;

            // A stored start time means the last attempt failed. An empty value, as after a
            // success, a quit or on first run, skips the backoff wait entirely.
            var retryWaitPeriodStart = _preferences.GetString("LogUploadRetryWaitStart");
            if (!string.IsNullOrEmpty(retryWaitPeriodStart))
            {
                DateTime retryWaitStartTime;
                if (DateTime.TryParse(retryWaitPeriodStart, CultureInfo.InvariantCulture, DateTimeStyles.None, out retryWaitStartTime))
                {
                    retryWaitPeriodStep = _preferences.GetInt("LogUploadRetryStep");
                    TimeSpan retryWaitPeriod;
                    // Past RetryBackoffSteps the wait is fixed at RetryBackoffEndTimeMs, so a
                    // stored step of 14 waits 10 minutes. Steps 0 to 13 take their wait from a
                    // RetryBackoff built from the base period, the step count, the end time and
                    // that step.
                    if (retryWaitPeriodStep > RetryBackoffSteps)
                    {
                        //Max wait period is 10 mins
                        retryWaitPeriod = new TimeSpan(0, 0, 0, 0, RetryBackoffEndTimeMs);
                    }
                    else
                    {
                        RetryBackoff retryBackoff = new RetryBackoff(_waitBeforeSendPeriodMs, RetryBackoffSteps, RetryBackoffEndTimeMs, retryWaitPeriodStep);
                        retryWaitPeriod = new TimeSpan(0, 0, 0, 0, (int)retryBackoff.Next);
                    }

                    // Failure times are saved from DateTime.Now below, so both sides of this
                    // subtraction use the same local clock.
                    var waitPeriod = DateTime.Now.Subtract(retryWaitStartTime);
                    if (waitPeriod < retryWaitPeriod) return;

                    _logger.DebugFormat("UploadLogger: Waited {0}m, {1}s, {2}ms to retry upload.", retryWaitPeriod.Minutes, retryWaitPeriod.Seconds, retryWaitPeriod.Milliseconds);
                    
                    // The step saved for the next failure grows by one per retry but stops at
                    // RetryBackoffSteps + 1. So 13 becomes 14 and 14 stays 14, which keeps later
                    // waits at the cap.
                    if (retryWaitPeriodStep <= RetryBackoffSteps)
                        retryWaitPeriodStep += 1;
                }
            }

            LogEntry[] entries;

            _logger.DebugFormat("UploadLogger: Upload: Starting log upload at {0}", DateTime.Now);
            lock (UploadQueue)
            {
                // Copied under the lock so the send works on a fixed set while other threads keep
                // appending.
                entries = UploadQueue.ToArray();
            }

            try
            {
                _logTransmitter.TransmitLogEntries(entries)
                    .ContinueWith(task =>
                    {
                        if (!task.IsFaulted)
                        {
                            lock (UploadQueue)
                            {
                                // If entries were added during the send, unsaved items remain and
                                // the flag stays set; only the sent front part of the queue is
                                // removed.
                                if (UploadQueue.Count() == entries.Length)
                                {
                                    UploadQueueNeedsSaving = false;
                                }
                                UploadQueue.RemoveRange(0, entries.Length);
                            }

                            _logger.DebugFormat("UploadLogger: Finished log upload successfully at {0}", DateTime.Now);

                            // Success clears the stored start time and step, so the next upload
                            // runs without waiting.
                            SaveRetryWaitPeriodInfo(string.Empty, 0);
                        }
                        else
                        {
                            _logger.ErrorFormat("UploadLogger: UploadEntries: ProcessRequest failed: Error: {0}, stack trace: {1}",
                                task.Exception.Message, task.Exception.StackTrace);

                            // Storing the failure time with the incremented step makes the next
                            // Upload wait longer before it retries.
                            SaveRetryWaitPeriodInfo(DateTime.Now.ToString(CultureInfo.InvariantCulture), retryWaitPeriodStep);
                        }
                    }, TaskContinuationOptions.ExecuteSynchronously);
            }
            catch (Exception ex)          
            {                      
                // Covers exceptions thrown synchronously by TransmitLogEntries, which never reach
                // the continuation; these are backed off the same way as failed sends.
                _logger.ErrorFormat("UploadLogger: UploadEntries: Unhandled exception: Error: {0}, stack trace: {1}", 
                    ex.Message, ex.StackTrace);

                SaveRetryWaitPeriodInfo(DateTime.Now.ToString(CultureInfo.InvariantCulture), retryWaitPeriodStep);
            }
        }

        /// <summary>
        /// Both values live in preferences, so the backoff state survives restarts. The start time
        /// is stored as an invariant-culture string, which Upload parses with the same culture.
        /// </summary>
        private void SaveRetryWaitPeriodInfo(string waitStartTime, int retryWaitPeriodStep)
        {
            _preferences.SetString("LogUploadRetryWaitStart", waitStartTime);
            _preferences.SetInt("LogUploadRetryStep", retryWaitPeriodStep);
        }

        public override void OnApplicationQuit()
        {
            _logger.Debug("UploadLogger: OnApplicationQuit: Resetting retry-backoff period.");

            // Clearing the backoff on quit lets the next run upload at its first chance.
            SaveRetryWaitPeriodInfo(string.Empty, 0);

            base.OnApplicationQuit();
        }

        protected void SaveToPersistentStorage()
        {
            // XML deserialization can hang on iPad and Web (http://forum.unity3d.com/threads/serializing-objects-freezes-game.139492/
            if (_application.IsWebPlayer)
            {
                return;
            }

            LogEntry[] entries;

            lock (UploadQueue)
            {
                entries = UploadQueue.ToArray();
            }

            // Nothing is written when the queue is empty or when every entry is already saved.
            if (!entries.Any() || !UploadQueueNeedsSaving)
            {
                return;
            }

            try
            {
                var path = Path.Combine(_application.PersistentDataPath, LogFileName);
                using (var stream = _file.OpenWrite(path))
                {
                    var xmlSerializer = new XmlSerializer(typeof(LogEntry[]));
                    xmlSerializer.Serialize(stream, entries);
                }

                // Saved entries are removed from memory so they are not saved or uploaded twice in
                // this run; they return to the queue through LoadFromPersistentStorage on the next
                // start.
                lock (UploadQueue)
                {
                    if (UploadQueue.Count() == entries.Length)
                    {
                        UploadQueueNeedsSaving = false;
                    }

                    UploadQueue.RemoveRange(0, entries.Length);
                }

                _logger.DebugFormat("UploadLogger: Saved {0} entries to persistent storage {1} at {2}.", entries.Length, path, DateTime.Now);
            }
            catch (Exception ex)
            {

                _logger.ErrorFormat("UploadLogger: Unable to save logs to local storage. Exception: {0}, stack : {1}", ex.Message,
                    ex.StackTrace);
            }
        }
        
        protected void LoadFromPersistentStorage()
        {
            // XML deserialization can hang on iPad and Web (http://forum.unity3d.com/threads/serializing-objects-freezes-game.139492/
            if (_application.IsWebPlayer)
            {
                return;
            }

            try
            {
                var path = Path.Combine(_application.PersistentDataPath, LogFileName);
                if (_file.Exists(path))
                {
                    LogEntry[] entries;
                    using (var stream = _file.OpenRead(path))
                    {
                        var serializer = new XmlSerializer(typeof(LogEntry[]));
                        entries = (LogEntry[])serializer.Deserialize(stream);
                    }

                    // The file is deleted once read so the same entries are not reloaded on a
                    // later start; until saved again, they exist only in memory.
                    _file.Delete(path);

                    lock (UploadQueue)
                    {
                        // Keeps only entries whose severity number does not exceed the threshold's
                        // number, then only as many as still fit. With 500 allowed and 480 already
                        // queued, at most 20 are added.
                        var entriesToAdd = entries.Where(e => (int)e.Severity <= (int)_logLevelThreshold).Take(_maxCacheEntries - UploadQueue.Count).ToList();

                        UploadQueue.AddRange(entriesToAdd);

                        _logger.DebugFormat("UploadLogger: Loaded {0} entries from persistent storage {1}.", entriesToAdd.Count, path);

                        // Marked unsaved because the file holding these entries has just been
                        // deleted.
                        UploadQueueNeedsSaving = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // When the message contains this text the file is kept for the next start; any
                // other error deletes it.
                if (!ex.Message.ToLower().Contains("value cannot be null"))
                {
                    //We are trying to parse data that contains special characters. Delete as this data is not useful beyond the device that created it.
                    var path = Path.Combine(_application.PersistentDataPath, LogFileName);

                    _logger.DebugFormat("UploadLogger: Deleting old log file {0} from persistent storage.", path);

                    _file.Delete(path);
                }

                _logger.ErrorFormat("UploadLogger: Unable to read logs from local storage. Exception: {0}, stack : {1}", ex.Message,
                    ex.StackTrace);
            }
        }
    
        /// <summary>
        /// When the queue is full, the new entry is dropped and the older ones are kept. The check
        /// and the add share the lock, so concurrent callers cannot push the queue past the limit.
        /// </summary>
        internal virtual void AddEntry(LogEntry entry)
        {
            lock (UploadQueue)
            {
                if (UploadQueue.Count >= _maxCacheEntries)
                    return;

                UploadQueue.Add(entry);
                UploadQueueNeedsSaving = true;
            }
        }

        internal void AddEntry(string message, LogLevel level, bool force = false, int? measurement = null)
        {
            // Unforced entries are kept only when their level does not exceed the threshold in
            // enum order. force, passed by the measurement methods and by forceUpload, skips this
            // check.
            if (!force && _logLevelThreshold < level) return;

            Severity severityLevel;
            // None maps to Fatal, and any level not listed here, such as Info, maps to Info.
            if (level == LogLevel.Debug) severityLevel = Severity.Debug;
            else if (level == LogLevel.Warn) severityLevel = Severity.Warn;
            else if (level == LogLevel.Error) severityLevel = Severity.Error;
            else if (level == LogLevel.None) severityLevel = Severity.Fatal;
            else severityLevel = Severity.Info;

            var newEntry = new LogEntry
           {
               Message = message,
               ThreadId = Thread.CurrentThread.ManagedThreadId,
               TimeStamp = DateTime.UtcNow,
               Username = GetUser(),
               SiteCode = GetSiteCode(),
               EngineAddress = GetEngineAddress(),
               Severity = severityLevel,
               Platform = GetPlatform(),
               Measurement = measurement,
               Version = _preferences.GetString("AppVersion").Trim(),
               DeviceId = GetDeviceId(),
           };

            AddEntry(newEntry);
        }

        private string GetDeviceId()
        {
            // An empty or missing identifier is reported as "DeviceIdNotSet" rather than left
            // blank.
            return string.IsNullOrEmpty(_preferences.GetString("DeviceIdentifier")) ? "DeviceIdNotSet" : _preferences.GetString("DeviceIdentifier");
        }

        private string GetUser()
        {
            return !String.IsNullOrEmpty(_authenticationInfo.LoggedInUser) ? _authenticationInfo.LoggedInUser : "NotLoggedIn";
        }

        private string GetSiteCode()
        {
            var siteCode = _preferences.GetString("CloudSiteCode");
            // Empty values become null, so each entry carries either a real site code or none.
            return string.IsNullOrEmpty(siteCode) ? null : siteCode;
        }

        private string GetEngineAddress()
        {
            var engineAddress = _preferences.GetString("EngineAddress");
            return string.IsNullOrEmpty(engineAddress) ? null : engineAddress;
        }

        private Platform? GetPlatform()
        {
            // The first matching flag wins, so a device that reports several flags gets the
            // earliest platform in this order.
            if (_application.IsIPad)
            {
                return Platform.iPad;
            }
            else if (_application.IsWebPlayer)
            {
                return Platform.Web;
            }
            else if (_application.IsChromeBook)
            {
                return Platform.ChromeOs;
            }
            else if (_application.IsAndroid)
            {
                return Platform.Android;
            }
            else if (_application.IsStandaloneWindows)
            {
                return Platform.Windows;
            }
            else if (_application.IsEditor)
            {
                return Platform.Editor;
            }
            else if (_application.IsWebGL)
            {
                return Platform.WebGl;
            }
            else if (_application.IsMetro)
            {
                return Platform.Metro;
            }
            else if (_application.IsStandaloneOSX)
            {
                return Platform.OSX;
            }

            return Platform.Unknown;
        }

        public void Exception(Exception e)
        {
            // Exceptions do not go through AddEntry(string...), so this repeats the threshold test
            // for Error itself; the entry has Exception set but no Message.
            if (_logLevelThreshold < LogLevel.Error)
            {
                return;
            }

            AddEntry(
                new LogEntry
                {
                    Platform = GetPlatform(),
                    Exception = e.ToString(),
                    Severity = Severity.Error,
                    ThreadId = Thread.CurrentThread.ManagedThreadId,
                    TimeStamp = DateTime.UtcNow,
                    Username = GetUser(),
                    SiteCode = GetSiteCode(),
                    EngineAddress = GetEngineAddress(),
                    Version = _preferences.GetString("AppVersion").Trim(),
                    DeviceId = GetDeviceId()
                });
        }

        public void Error(string message)
        {
            AddEntry(message, LogLevel.Error);
        }

        public void ErrorMeasurement(string message, int measurement)
        {
            // Measurement variants pass force, so they are queued whatever the threshold is.
            AddEntry(message, LogLevel.Error, true, measurement);
        }

        public void ErrorFormat(string message, params object[] args)
        {
            Error(string.Format(message, args));
        }

        public void Warning(string message)
        {
            AddEntry(message, LogLevel.Warn);
        }

        public void WarningMeasurement(string message, int measurement)
        {
            AddEntry(message, LogLevel.Warn, true, measurement);
        }

        public void WarnFormat(string message, params object[] args)
        {
            Warning(string.Format(message, args));
        }

        /// <summary>
        /// forceUpload lets a caller queue a plain info message even when the threshold would
        /// filter it out.
        /// </summary>
        public void Info(string message, bool forceUpload = false)
        {
            AddEntry(message, LogLevel.Info, forceUpload);
        }

        public void InfoMeasurement(string message, int measurement)
        {
            AddEntry(message, LogLevel.Info, true, measurement);
        }

        public void InfoFormat(string message, params object[] args)
        {
            Info(string.Format(message, args));
        }

        public void Debug(string message)
        {
            AddEntry(message, LogLevel.Debug);
        }

        public void DebugMeasurement(string message, int measurement)
        {
            AddEntry(message, LogLevel.Debug, true, measurement);
        }

        public void DebugFormat(string message, params object[] args)
        {
            Debug(string.Format(message, args));
        }

        /// <summary>
        /// The message is queued whatever the threshold. The switch logs at the requested level,
        /// and the check below adds a forced entry when that call was filtered out.
        /// </summary>
        public void ForceLogToEngine(LogLevel logLevel, string message, int? measurement = null)
        {
            switch (logLevel)
            {
                case LogLevel.None:
                case LogLevel.Error:
                    if (measurement == null)
                    {
                        Error(message);
                    }
                    else
                    {
                        ErrorMeasurement(message, measurement.Value);
                    }
                    break;
                case LogLevel.Warn:
                    if (measurement == null)
                    {
                        Warning(message);
                    }
                    else
                    {
                        WarningMeasurement(message, measurement.Value);
                    }
                    break;
                case LogLevel.Info:
                    if (measurement == null)
                    {
                        Info(message);
                    }
                    else
                    {
                        InfoMeasurement(message, measurement.Value);
                    }
                    break;
                case LogLevel.Verbose:
                case LogLevel.Debug:
                    // Verbose is rewritten to Debug so the check below and any forced entry use
                    // Debug.
                    logLevel = LogLevel.Debug;
                    if (measurement == null)
                    {
                        Debug(message);
                    }
                    else
                    {
                        DebugMeasurement(message, measurement.Value);
                    }
                    break;
            }

            if (_logLevelThreshold < logLevel && measurement == null)//if measurement is used, the log will be uploaded regardless of a specific logLevelThreshold.
            {
                // For LogLevel.None the forced entry keeps None and so is recorded as
                // Severity.Fatal.
                AddEntry(message, logLevel, true);
            }
        }
    }
}
