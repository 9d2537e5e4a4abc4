namespace Lanvania.Interface.Framework
{
    /// <summary>
    /// Acts on a URL the application was started or re-entered with.
    /// </summary>
    public interface IUrlHandler
    {
        void HandleUrl(string url);
    }
}
