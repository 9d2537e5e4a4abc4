namespace Lanvania.Common
{
    /// <summary>
    /// Directory access.
    /// </summary>
    public interface IDirectory
    {
    }
}
