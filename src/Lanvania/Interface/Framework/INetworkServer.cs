namespace Lanvania.Interface.Framework
{
    /// <summary>
    /// A server the client runs on the network.
    /// </summary>
    public interface INetworkServer
    {
    }
}
