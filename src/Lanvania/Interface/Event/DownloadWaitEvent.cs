/*
 * A wait event that counts as complete whenever the wrapped item reports IsDownloaded. It reads
 * that flag on every check and keeps no state of its own.
 */
using Lanvania.Interface.Media;

namespace Lanvania.Interface.Event
{
    /// <summary>
    /// Complete once the media is downloaded.
    /// </summary>
    public class DownloadWaitEvent : WaitEvent
    {
        private readonly IDownloadable _downloadable;

        public DownloadWaitEvent(IDownloadable downloadable)
        {
            _downloadable = downloadable;
        }

        public override bool IsComplete
        {
            get { return _downloadable.IsDownloaded; }
        }
    }
}
