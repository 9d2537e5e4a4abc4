/*
 * Each call reads or writes the engine's persistent key-value store directly, and this class
 * caches nothing. Missing keys read as the store's defaults, an empty string and 0, so GetBoolean
 * then returns false. Any non-zero stored integer also reads as true.
 */
using Lanvania.Interface.Framework;
using UnityEngine;

namespace Uniject.Impl
{
    /// <summary>
    /// <see cref="IPreferences"/> over the engine's PlayerPrefs; booleans are kept as 1 and 0.
    /// </summary>
    public class UnityPreferences : IPreferences
    {
        public bool HasKey(string key) { return PlayerPrefs.HasKey(key); }
        public void DeleteKey(string key) { PlayerPrefs.DeleteKey(key); }
        public string GetString(string key) { return PlayerPrefs.GetString(key); }
        public void SetString(string key, string value) { PlayerPrefs.SetString(key, value); }
        public bool GetBoolean(string key) { return PlayerPrefs.GetInt(key) != 0; }
        public void SetBoolean(string key, bool value) { PlayerPrefs.SetInt(key, value ? 1 : 0); }
        public int GetInt(string key) { return PlayerPrefs.GetInt(key); }
        public void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }
    }
}
