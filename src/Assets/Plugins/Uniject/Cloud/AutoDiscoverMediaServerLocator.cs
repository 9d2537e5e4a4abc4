using System.Collections.Generic;
using System.Linq;
using Lanvania.Common.Tasks;
using Lanvania.Interface.Framework;

namespace Assets.Plugins.Uniject.Cloud
{
    /// <summary>
    /// In the cloud the media servers are those the site's settings list (no engine to ask).
    /// </summary>
    public class AutoDiscoverMediaServerLocator : IMediaServerLocator
    {
        private readonly ISessionData _sessionData;

        public AutoDiscoverMediaServerLocator(ISessionData sessionData)
        {
            _sessionData = sessionData;
        }

        public Task<IEnumerable<MediaServer>> GetMediaServers()
        {
            return Task.FromResult<IEnumerable<MediaServer>>(_sessionData.MediaServerInfo.MediaServers.ToList());
        }
    }
}
