using System;

namespace Lanvania.Interface.Framework
{
    /// <summary>
    /// Reads and writes a student's data by key. A read answers through OnGetValueCompleted.
    /// </summary>
    public interface IStudentDataProvider
    {
        event EventHandler<StudentDataProviderEventArgs> OnGetValueCompleted;
        void GetValueAsync(string key);
        void SetValueAsync<T>(string key, T value);
    }
}
