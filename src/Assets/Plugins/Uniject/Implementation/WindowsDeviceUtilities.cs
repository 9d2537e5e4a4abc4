using Lanvania.Interface.Framework;

namespace Assets.Plugins.Uniject.Implementation
{
    /// <summary>
    /// Device utilities on Windows.
    /// </summary>
    public class WindowsDeviceUtilities : IDeviceUtilities
    {
    }
}
