namespace Lanvania.Business.Model
{
    /// <summary>
    /// A student's recording as the engine stores it.
    /// </summary>
    public class RecordingData
    {
        public byte[] RawAudioData { get; set; }
        public string RecordingName { get; set; }
        public string Url { get; set; }
    }
}
