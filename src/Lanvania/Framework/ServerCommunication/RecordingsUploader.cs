using Lanvania.Interface.Framework;

namespace Lanvania.Framework.ServerCommunication
{
    /// <summary>
    /// Uploads the student's recordings.
    /// </summary>
    public class RecordingsUploader : IRecordingsUploader
    {
    }
}
