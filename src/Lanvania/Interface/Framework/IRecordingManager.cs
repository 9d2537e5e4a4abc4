namespace Lanvania.Interface.Framework
{
    /// <summary>
    /// The student's recordings made during an activity.
    /// </summary>
    public interface IRecordingManager
    {
    }
}
