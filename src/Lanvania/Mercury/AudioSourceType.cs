namespace Lanvania.Mercury
{
    /// <summary>
    /// The scene-wide (2D) audio sources.
    /// </summary>
    public enum AudioSourceType
    {
        Music,
        Dialog,
        UI,
        Lights
    }
}
