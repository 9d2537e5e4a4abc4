/*
 * Wraps the callback-based MediaServerLocator in a task whose result is the list converted to
 * MediaServer objects with the same URL and priority.
 */
using System.Collections.Generic;
using System.Linq;
using Lanvania.Business.Model;
using Lanvania.Common.Tasks;
using Lanvania.Interface.Framework;

namespace Lanvania.Activities.Media
{
    public class MediaServerLocatorTaskAdapter : IMediaServerLocator
    {
        private readonly MediaServerLocator _locator;

        public MediaServerLocatorTaskAdapter(MediaServerLocator locator)
        {
            _locator = locator;
        }

        public Task<IEnumerable<MediaServer>> GetMediaServers()
        {
            var tcs = new TaskCompletionSource<IEnumerable<MediaServer>>();

            // Select is lazy, so new MediaServer objects are created each time the task result is
            // enumerated.
            _locator.GetMediaServers(servers => tcs.SetResult(servers.Select(s => new MediaServer { Url = s.Url, Priority = s.Priority })));

            return tcs.Task;
        }
    }
}
