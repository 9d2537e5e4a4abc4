using System.Collections.Generic;
using Lanvania.Common.Tasks;

namespace Lanvania.Interface.Framework
{
    /// <summary>
    /// The game's calls to its server, the local engine or the cloud.
    /// </summary>
    public interface IServerCommunication
    {
        Task StoreRecordingsAsync(RecordingInfo[] recordingInfo);
        void SaveActivityProgress(Dictionary<string, string> activitySavedDictionary);
        Task<RequestResult> SendActivityCompleted(ActivityEndedEventArgs activityEndedEventArgs);
        Task<RequestResult> RequestActivityFromEngine();
        Task TerminateSession(SessionEndingStatus status);
        Task<SettingsRequestResult> GetSettingsBundle();
        bool IsStudentLoggedIn();
    }
}
