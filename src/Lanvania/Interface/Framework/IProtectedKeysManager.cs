namespace Lanvania.Interface.Framework
{
    /// <summary>
    /// The preference keys that are protected.
    /// </summary>
    public interface IProtectedKeysManager
    {
    }
}
