/*
 * Reports no supported activities: the hash is always 0 and the JSON is always an empty string,
 * both returned as completed tasks.
 */
using Lanvania.Common.Tasks;

namespace Lanvania.Framework.ServerCommunication
{
    public class NoopSupportedActivitiesProvider : ISupportedActivitiesProvider
    {
        public Task<int> SupportedActivitiesHash
        {
            get { return Task.FromResult(0); }
        }

        public Task<string> ClientActivitiesSupportedJson
        {
            get { return Task.FromResult(string.Empty); }
        }
    }
}
