using Lanvania.Interface.Primitives;

namespace Lanvania.Interface.Media
{
    /// <summary>
    /// Loads media shipped with the application.
    /// </summary>
    public interface IResourceLoader
    {
        ITexture2D LoadTexture2D(string path);
        IAudioClip LoadAudioClip(string path);
        byte[] LoadBytes(string path);
    }
}
