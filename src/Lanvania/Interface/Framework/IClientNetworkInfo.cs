namespace Lanvania.Interface.Framework
{
    /// <summary>
    /// The client's network details.
    /// </summary>
    public interface IClientNetworkInfo
    {
    }
}
