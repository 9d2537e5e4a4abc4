using System.Collections.Generic;

namespace Lanvania.Interface.Framework
{
    /// <summary>
    /// The session's known media servers and the one chosen as best.
    /// </summary>
    public class MediaServerInfo
    {
        public MediaServerInfo()
        {
            MediaServers = new List<MediaServer>();
        }

        public string BestMediaServer { get; set; }
        public List<MediaServer> MediaServers { get; private set; }

        public void Reset()
        {
            BestMediaServer = null;
            MediaServers.Clear();
        }
    }
}
