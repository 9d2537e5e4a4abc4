/*
 * Wraps a preferences store so that the DebugLogging flag records when it was switched on and
 * reads as false once more than DebugResetPeriod has passed. The time is stored as text under
 * DebugLoggingSetTimeKey; every other key passes straight through.
 */
using System;
using System.Globalization;
using Lanvania.Interface.Framework;

namespace Lanvania.Framework
{
    /// <summary>
    /// Preferences in which debug logging, once switched on, switches itself off again a day later.
    /// </summary>
    public class PreferencesWithDebugAutoReset : IPreferences
    {
        public const string DebugLoggingKey = "DebugLogging";
        public const string DebugLoggingSetTimeKey = "DebugLoggingSetTime";
        public static readonly TimeSpan DebugResetPeriod = TimeSpan.FromDays(1);

        private readonly IPreferences _preferences;
        private readonly IDateTime _dateTime;

        public PreferencesWithDebugAutoReset(IPreferences preferences, IDateTime dateTime)
        {
            _preferences = preferences;
            _dateTime = dateTime;
        }

        public bool GetBoolean(string key)
        {
            // Only a stored true on the debug key takes this path. Reading it can write the stamp
            // or clear the flag.
            if (key == DebugLoggingKey && _preferences.GetBoolean(key))
            {
                DateTime setTime;
                // Uses the same invariant culture as StampDebugLogging, so the stamp reads back
                // whatever the device's locale.
                if (!DateTime.TryParse(_preferences.GetString(DebugLoggingSetTimeKey), CultureInfo.InvariantCulture, DateTimeStyles.None, out setTime))
                {
                    // Switched on before this layer saw it (a settings file, an older version): the day starts now.
                    StampDebugLogging();
                }
                else if (_dateTime.Now - setTime > DebugResetPeriod)
                {
                    // The period must be strictly exceeded: switched on at 09:00, the flag still
                    // reads true at exactly 09:00 the next day and false a second later. Clearing
                    // both the flag and the stamp sends the next read down the plain path.
                    _preferences.SetBoolean(key, false);
                    _preferences.DeleteKey(DebugLoggingSetTimeKey);
                    return false;
                }
                return true;
            }
            return _preferences.GetBoolean(key);
        }

        public void SetBoolean(string key, bool value)
        {
            // The value is stored first, then stamped. Setting true again restarts the day, and
            // setting false drops the stamp.
            _preferences.SetBoolean(key, value);
            if (key == DebugLoggingKey)
            {
                if (value) StampDebugLogging();
                else _preferences.DeleteKey(DebugLoggingSetTimeKey);
            }
        }

        private void StampDebugLogging()
        {
            _preferences.SetString(DebugLoggingSetTimeKey, _dateTime.Now.ToString(CultureInfo.InvariantCulture));
        }

        public bool HasKey(string key) { return _preferences.HasKey(key); }
        public void DeleteKey(string key) { _preferences.DeleteKey(key); }
        public string GetString(string key) { return _preferences.GetString(key); }
        public void SetString(string key, string value) { _preferences.SetString(key, value); }
        public int GetInt(string key) { return _preferences.GetInt(key); }
        public void SetInt(string key, int value) { _preferences.SetInt(key, value); }
    }
}
