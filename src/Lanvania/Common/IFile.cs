/*
 * Puts file existence checks, deletion, text reading and stream opening behind one interface.
 */
using System.IO;

namespace Lanvania.Common
{
    /// <summary>
    /// File access.
    /// </summary>
    public interface IFile
    {
        bool Exists(string path);
        void Delete(string path);
        string ReadAllText(string path);
        Stream OpenRead(string path);
        Stream OpenWrite(string path);
    }
}
