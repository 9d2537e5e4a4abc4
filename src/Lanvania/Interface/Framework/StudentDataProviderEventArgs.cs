using System;
using Newtonsoft.Json;

namespace Lanvania.Interface.Framework
{
    /// <summary>
    /// The answer to a student data request: the key, whether it was read, and the stored value
    /// as JSON (none when nothing is stored under the key).
    /// </summary>
    public class StudentDataProviderEventArgs : EventArgs
    {
        private readonly string _json;

        public StudentDataProviderEventArgs(string key, bool success, string json)
        {
            Key = key;
            Success = success;
            _json = json;
        }

        public string Key { get; private set; }
        public bool Success { get; private set; }

        /// <summary>
        /// The stored value, or the type's default when none is stored. A value of another shape
        /// throws JsonSerializationException.
        /// </summary>
        public T GetValue<T>()
        {
            return string.IsNullOrEmpty(_json) ? default(T) : JsonConvert.DeserializeObject<T>(_json);
        }
    }
}
