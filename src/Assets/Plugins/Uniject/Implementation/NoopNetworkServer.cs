using Lanvania.Interface.Framework;

namespace Assets.Plugins.Uniject.Implementation
{
    /// <summary>
    /// The client runs no network server.
    /// </summary>
    public class NoopNetworkServer : INetworkServer
    {
    }
}
