namespace Lanvania.Framework
{
    /// <summary>
    /// Whether the game talks to the cloud rather than the local engine.
    /// </summary>
    public interface ICloudDetector
    {
        bool UseCloud { get; }
    }
}
