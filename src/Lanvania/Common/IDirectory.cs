namespace Lanvania.Common
{
    /// <summary>
    /// Directory access.
    /// </summary>
    public interface IDirectory
    {
        bool Exists(string path);
        void CreateDirectory(string path);
    }
}
