namespace Lanvania.Interface.Framework
{
    /// <summary>
    /// Authorization of the demo (cloud) edition.
    /// </summary>
    public interface IDemoAuthorization
    {
    }
}
