namespace Lanvania.Interface.Framework
{
    /// <summary>
    /// Uploads the student's recordings.
    /// </summary>
    public interface IRecordingsUploader
    {
    }
}
