/*
 * Implements the server interface by delegating every call to either the cloud or the local engine
 * adapter. Server asks the cloud detector afresh on each access, so changing UseCloud between
 * calls sends later calls to the other side, and one session can be split between them.
 */
using System.Collections.Generic;
using Lanvania.Common.Tasks;
using Lanvania.Framework;
using Lanvania.Framework.ServerCommunication;
using Lanvania.Interface.Framework;

namespace Assets.Plugins.Uniject.Cloud
{
    /// <summary>
    /// Passes each call to the cloud or to the local engine, as the cloud detector says at that call.
    /// </summary>
    public class EngineOrCloudCommunicationSwitcher : IServerCommunication
    {
        private readonly ICloudDetector _cloudDetector;
        private readonly EngineCommunicationAdapter _engine;
        private readonly CloudCommunication _cloud;

        public EngineOrCloudCommunicationSwitcher(ICloudDetector cloudDetector, EngineCommunicationAdapter engine, CloudCommunication cloud)
        {
            _cloudDetector = cloudDetector;
            _engine = engine;
            _cloud = cloud;
        }

        private IServerCommunication Server
        {
            // The cast gives the conditional a common type, since CloudCommunication and
            // EngineCommunicationAdapter are different classes.
            get { return _cloudDetector.UseCloud ? (IServerCommunication)_cloud : _engine; }
        }

        public Task StoreRecordingsAsync(RecordingInfo[] recordingInfo)
        {
            // Returned tasks come from the chosen side as they are, with no wrapping.
            return Server.StoreRecordingsAsync(recordingInfo);
        }

        public void SaveActivityProgress(Dictionary<string, string> activitySavedDictionary)
        {
            Server.SaveActivityProgress(activitySavedDictionary);
        }

        public Task<RequestResult> SendActivityCompleted(ActivityEndedEventArgs activityEndedEventArgs)
        {
            return Server.SendActivityCompleted(activityEndedEventArgs);
        }

        public Task<RequestResult> RequestActivityFromEngine()
        {
            return Server.RequestActivityFromEngine();
        }

        public Task TerminateSession(SessionEndingStatus status)
        {
            return Server.TerminateSession(status);
        }

        public Task<SettingsRequestResult> GetSettingsBundle()
        {
            return Server.GetSettingsBundle();
        }

        public bool IsStudentLoggedIn()
        {
            // Login state also comes from whichever side is current, so it can change when
            // UseCloud does.
            return Server.IsStudentLoggedIn();
        }
    }
}
