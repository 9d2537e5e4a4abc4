using Lanvania.Interface.Framework;

namespace Assets.Plugins.Uniject.Cloud
{
    /// <summary>
    /// Authorization of the demo (cloud) edition; bound by the composition root.
    /// </summary>
    public class DemoAuthorization : IDemoAuthorization
    {
    }
}
