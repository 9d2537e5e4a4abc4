namespace Lanvania.Interface.Framework
{
    /// <summary>
    /// Persistent player preferences. Missing keys read as "", false and 0.
    /// </summary>
    public interface IPreferences
    {
        bool HasKey(string key);
        void DeleteKey(string key);
        string GetString(string key);
        void SetString(string key, string value);
        bool GetBoolean(string key);
        void SetBoolean(string key, bool value);
        int GetInt(string key);
        void SetInt(string key, int value);
    }
}
