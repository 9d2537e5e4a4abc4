using Lanvania.Interface.Framework;
using Lanvania.Interface.UI;

namespace Lanvania.Framework
{
    /// <summary>
    /// The progress of the network requests: the share of those started that have ended.
    /// </summary>
    public class NetworkLoadingProgress : IProgress, INetworkEvents
    {
        private int _started;
        private int _ended;

        public double Progress
        {
            get { return _started == 0 ? 1.0 : (double)_ended / _started; }
        }

        public void RequestStarted(string url)
        {
            _started++;
        }

        public void RequestCompleted(string url, string error)
        {
            _ended++;
        }
    }
}
