using Lanvania.Interface.Framework;

namespace Assets.Plugins.Uniject.Implementation
{
    /// <summary>
    /// The client's network details, kept for the session.
    /// </summary>
    public class StaticClientNetworkInfo : IClientNetworkInfo
    {
    }
}
