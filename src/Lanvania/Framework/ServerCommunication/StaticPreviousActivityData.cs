using Lanvania.Interface.Framework;

namespace Lanvania.Framework.ServerCommunication
{
    /// <summary>
    /// Data of the previous activity, kept across scene loads.
    /// </summary>
    public class StaticPreviousActivityData : IPreviousActivityData
    {
    }
}
