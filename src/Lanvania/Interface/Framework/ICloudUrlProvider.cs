using System;

namespace Lanvania.Interface.Framework
{
    /// <summary>
    /// Where the cloud's REST API is.
    /// </summary>
    public interface ICloudUrlProvider
    {
        Uri ManagerApi { get; }
    }
}
