using Lanvania.Common.Tasks;

namespace Lanvania.Framework.ServerCommunication
{
    /// <summary>
    /// Which activities and data sets this client can run, as JSON and as a hash.
    /// </summary>
    public interface ISupportedActivitiesProvider
    {
        Task<int> SupportedActivitiesHash { get; }
        Task<string> ClientActivitiesSupportedJson { get; }
    }
}
