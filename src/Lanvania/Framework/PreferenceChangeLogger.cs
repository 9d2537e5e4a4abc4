/*
 * Wraps another preferences store: each write or delete that changes something is logged at info
 * level and then passed on. Reads pass straight through.
 */
using Lanvania.Interface.Framework;

namespace Lanvania.Framework
{
    /// <summary>
    /// Preferences that log every change of a value (and every deleted key).
    /// </summary>
    public class PreferenceChangeLogger : IPreferences
    {
        private readonly IPreferences _preferences;
        private readonly ILogger _logger;

        public PreferenceChangeLogger(IPreferences preferences, ILogger logger)
        {
            _preferences = preferences;
            _logger = logger;
        }

        /// <summary>
        /// Must run before the write, because it reads HasKey and the old value from the store as
        /// it was. An absent key is always logged as a change, with the old value shown empty:
        /// SetInt("x", 0) on a missing key logs "changed from '' to '0'".
        /// </summary>
        private void LogChange(string key, object oldValue, object newValue)
        {
            if (!_preferences.HasKey(key) || !Equals(oldValue, newValue))
            {
                // Equal old and new values on an existing key log nothing.
                _logger.Info(string.Format("Preference {0} changed from '{1}' to '{2}'", key, _preferences.HasKey(key) ? oldValue : null, newValue));
            }
        }

        public void SetString(string key, string value)
        {
            LogChange(key, _preferences.GetString(key), value);
            _preferences.SetString(key, value);
        }

        public void SetBoolean(string key, bool value)
        {
            LogChange(key, _preferences.GetBoolean(key), value);
            _preferences.SetBoolean(key, value);
        }

        public void SetInt(string key, int value)
        {
            LogChange(key, _preferences.GetInt(key), value);
            _preferences.SetInt(key, value);
        }

        public void DeleteKey(string key)
        {
            // Deleting an absent key logs nothing, but the delete is still passed on.
            if (_preferences.HasKey(key))
            {
                _logger.Info(string.Format("Preference {0} deleted", key));
            }
            _preferences.DeleteKey(key);
        }

        public bool HasKey(string key) { return _preferences.HasKey(key); }
        public string GetString(string key) { return _preferences.GetString(key); }
        public bool GetBoolean(string key) { return _preferences.GetBoolean(key); }
        public int GetInt(string key) { return _preferences.GetInt(key); }
    }
}
