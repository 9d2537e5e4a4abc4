using System.Collections.Generic;

namespace Lanvania.Activities.Media.AudioFiles
{
    /// <summary>
    /// An audio file's cue points, read from the JSON its tags carry.
    /// </summary>
    public interface IAudioFile
    {
        string CueJson { get; }
        List<CuePoint> CuePoints { get; }
    }
}
