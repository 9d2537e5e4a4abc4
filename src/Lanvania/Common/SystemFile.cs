using System.IO;

namespace Lanvania.Common
{
    /// <summary>
    /// <see cref="IFile"/> over the file system; OpenWrite replaces the file.
    /// </summary>
    public class SystemFile : IFile
    {
        public bool Exists(string path) { return File.Exists(path); }
        public void Delete(string path) { File.Delete(path); }
        public string ReadAllText(string path) { return File.ReadAllText(path); }
        public Stream OpenRead(string path) { return File.OpenRead(path); }
        public Stream OpenWrite(string path) { return File.Create(path); }
    }
}
