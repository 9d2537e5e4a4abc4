namespace Lanvania.Interface.Primitives
{
    /// <summary>
    /// The recording device.
    /// </summary>
    public interface IMicrophone
    {
    }
}
