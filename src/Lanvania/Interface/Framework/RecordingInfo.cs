namespace Lanvania.Interface.Framework
{
    /// <summary>
    /// A recording made in an activity, to be stored on the server.
    /// </summary>
    public class RecordingInfo
    {
        public byte[] RawAudioData { get; set; }
        public string RecordingName { get; set; }
        public string Url { get; set; }
    }
}
