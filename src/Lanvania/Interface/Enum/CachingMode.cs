namespace Lanvania.Interface.Enum
{
    /// <summary>
    /// Whether downloaded media is cached on the device.
    /// </summary>
    public enum CachingMode
    {
        None,
        Disabled,
        Enabled
    }
}
