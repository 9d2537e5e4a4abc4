/*
 * Loads one media element and raises LoadCompleted. It also reports download size and status, can
 * ensure caching and can be marked for another download.
 */
using System;
using Lanvania.Interface.Event;

namespace Lanvania.Interface.Media
{
	public interface IMediaElementLoader : IDisposable
	{
		event EventHandler<MediaLoadCompletedEventArgs> LoadCompleted;
		MediaElement MediaElement { get; }
		void Load();
		void MarkForRedownload();
		bool CheckDownloadStatus();
		void EnsureCached();
		int DownloadedSize { get; }
	}
}
