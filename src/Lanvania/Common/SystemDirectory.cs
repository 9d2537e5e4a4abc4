using System.IO;

namespace Lanvania.Common
{
    /// <summary>
    /// <see cref="IDirectory"/> over the file system.
    /// </summary>
    public class SystemDirectory : IDirectory
    {
        public bool Exists(string path) { return Directory.Exists(path); }
        public void CreateDirectory(string path) { Directory.CreateDirectory(path); }
    }
}
