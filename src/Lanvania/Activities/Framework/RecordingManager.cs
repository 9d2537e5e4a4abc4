using Lanvania.Interface.Framework;

namespace Lanvania.Activities.Framework
{
    /// <summary>
    /// The recordings of one activity.
    /// </summary>
    public class RecordingManager : IRecordingManager
    {
    }
}
