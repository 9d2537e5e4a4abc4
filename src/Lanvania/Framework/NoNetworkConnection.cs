using System;

namespace Lanvania.Framework
{
    /// <summary>
    /// Thrown when a server call is attempted while the device has no network.
    /// </summary>
    public class NoNetworkConnection : Exception
    {
        public NoNetworkConnection() : base("No network connection.")
        {
        }
    }
}
