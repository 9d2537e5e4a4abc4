namespace Lanvania.Common
{
    /// <summary>
    /// The encoding of a media set's files; it picks the parser of an audio file's cue points.
    /// </summary>
    public enum CompressionType
    {
        OGG,
        MP3
    }
}
