using System;

namespace Lanvania.Interface.Framework
{
    /// <summary>
    /// Reports a URL the platform hands to the running application (a launch link opened again).
    /// </summary>
    public interface IUrlUpdateNotifier
    {
        event Action<string> UrlUpdated;
    }
}
