namespace Lanvania.Interface.Framework
{
    /// <summary>
    /// The application's data folders.
    /// </summary>
    public interface IPaths
    {
        string PersistentDataPath { get; }
        string StreamingAssetsPath { get; }
    }
}
