namespace Lanvania.Interface.Framework
{
    /// <summary>
    /// Device-specific utilities.
    /// </summary>
    public interface IDeviceUtilities
    {
    }
}
