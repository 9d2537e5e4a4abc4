namespace Lanvania.Interface.WireEntities
{
    /// <summary>
    /// The platform a <see cref="LogEntry"/> came from.
    /// </summary>
    public enum Platform
    {
        Unknown,
        iPad,
        Web,
        ChromeOs,
        Android,
        Windows,
        Editor,
        WebGl,
        Metro,
        OSX
    }
}
