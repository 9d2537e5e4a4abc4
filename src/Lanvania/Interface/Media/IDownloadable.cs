using System;
using Lanvania.Interface.Event;

namespace Lanvania.Interface.Media
{
    /// <summary>
    /// Something whose media is downloaded before it can be shown or played.
    /// </summary>
    public interface IDownloadable : IDisposable
    {
        bool IsDownloaded { get; }
        DownloadWaitEvent Download();
    }
}
