namespace Lanvania.Common
{
    /// <summary>
    /// <see cref="IDirectory"/> over the file system.
    /// </summary>
    public class SystemDirectory : IDirectory
    {
    }
}
