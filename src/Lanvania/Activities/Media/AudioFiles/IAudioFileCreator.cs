/*
 * Chooses the audio file reader for a stream by its compression type; a null stream or any other
 * type gives null.
 */
using System.IO;
using Lanvania.Common;

namespace Lanvania.Activities.Media.AudioFiles
{
    public static class IAudioFileCreator
    {
        public static IAudioFile Create(Stream stream, CompressionType compressionType)
        {
            if (stream != null)
            {
                switch (compressionType)
                {
                    case CompressionType.OGG:
                        return new OggFile(stream);
                    case CompressionType.MP3:
                        return new Mp3File(stream);
                }
            }
            return null;
        }
    }
}
