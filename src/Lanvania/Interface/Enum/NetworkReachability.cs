namespace Lanvania.Interface.Enum
{
    /// <summary>
    /// Whether the internet can be reached, and how.
    /// </summary>
    public enum NetworkReachability
    {
        None,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }
}
