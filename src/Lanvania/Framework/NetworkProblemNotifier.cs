/*
 * Turns failed network requests into log warnings; request starts and successful completions are
 * ignored.
 */
using Lanvania.Interface.Framework;

namespace Lanvania.Framework
{
    /// <summary>
    /// Tells of a network request that failed.
    /// </summary>
    public class NetworkProblemNotifier : INetworkEvents
    {
        private readonly ILogger _logger;

        public NetworkProblemNotifier(ILogger logger)
        {
            _logger = logger;
        }

        public void RequestStarted(string url)
        {
        }

        public void RequestCompleted(string url, string error)
        {
            // Any non-null error, even an empty one, counts as a failure.
            if (error != null)
            {
                _logger.WarnFormat("Network request {0} failed: {1}", url, error);
            }
        }
    }
}
