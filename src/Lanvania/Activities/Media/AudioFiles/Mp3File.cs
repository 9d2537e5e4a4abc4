/*
 * Reads the ID3v2 tag from an MP3 stream and takes the cue JSON from its lyrics field.
 */
using System.Collections.Generic;
using System.IO;

namespace Lanvania.Activities.Media.AudioFiles
{

    public class Mp3File : IAudioFile
    {
        public string CueJson { get; private set; }
        public List<CuePoint> CuePoints { get; private set; }

        private ID3v2 ID3Tags;
        public Mp3File(Stream stream)
        {
            ID3Tags = new ID3v2();
            ID3Tags.Read(stream);
            if (ID3Tags.HasTag)
            {
                // The lyrics text holds the cue JSON; it is parsed into cue points.
                CueJson = ID3Tags.Lyrics;
                CuePoints = CuePoint.ParseCuePointsFromJson(CueJson);
            }
            else
            {
                // With no tag, the cue JSON is empty and the cue list is empty, never null.
                ID3Tags = null;
                CueJson = string.Empty;
                CuePoints = new List<CuePoint>();
            }
        }
    }
}
