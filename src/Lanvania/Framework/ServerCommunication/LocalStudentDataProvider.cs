/*
 * Stores student values as JSON strings in the preferences, under keys prefixed "StudentData.".
 * GetValueAsync reads and raises OnGetValueCompleted before it returns, so handlers must be
 * subscribed before the call.
 */
using System;
using Lanvania.Interface.Framework;
using Newtonsoft.Json;

namespace Lanvania.Framework.ServerCommunication
{
    /// <summary>
    /// Keeps student data on this machine, as JSON in the preferences under "StudentData.&lt;key&gt;".
    /// Reads answer at once.
    /// </summary>
    public class LocalStudentDataProvider : IStudentDataProvider
    {
        private readonly IPreferences _preferences;

        public LocalStudentDataProvider(IPreferences preferences)
        {
            _preferences = preferences;
        }

        public event EventHandler<StudentDataProviderEventArgs> OnGetValueCompleted;

        public void GetValueAsync(string key)
        {
            // The stored JSON string is passed on as it is, not deserialized, and the success flag
            // is always true here.
            var args = new StudentDataProviderEventArgs(key, true, _preferences.GetString("StudentData." + key));
            if (OnGetValueCompleted != null)
            {
                OnGetValueCompleted(this, args);
            }
        }

        public void SetValueAsync<T>(string key, T value)
        {
            // Key "score" is stored as "StudentData.score", the same key GetValueAsync reads.
            _preferences.SetString("StudentData." + key, JsonConvert.SerializeObject(value));
        }
    }
}
