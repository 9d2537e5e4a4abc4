namespace Lanvania.Interface.Framework
{
    /// <summary>
    /// A media server's base URL; the lowest priority number is preferred.
    /// </summary>
    public class MediaServer
    {
        public byte Priority { get; set; }
        public string Url { get; set; }
    }
}
