/*
 * Base for loaders that produce a MediaElement: subclasses load and set the element, then raise
 * LoadCompleted. The event is cleared after it fires, so each handler runs once. Disposing the
 * loader disposes the element it holds.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Lanvania.Interface.Event;
using Lanvania.Interface.Media;

namespace Lanvania.Activities.Media
{
	[SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly")]
	public abstract class MediaElementLoader : IDisposable, IMediaElementLoader
	{
		private bool _disposed;

		protected MediaElementLoader()
		{
		}

		public event EventHandler<Interface.Event.MediaLoadCompletedEventArgs> LoadCompleted;

		public MediaElement MediaElement
		{
			get;
			protected set;
		}

		public abstract void Load();
		public abstract void MarkForRedownload();
		public abstract bool CheckDownloadStatus();
		public abstract void EnsureCached();
		public abstract int DownloadedSize { get; }

		/// <summary>
		/// Handlers receive the element as it is when the event fires. Clearing LoadCompleted
		/// afterwards means a later fire reaches only handlers added since then.
		/// </summary>
		protected void FireDownloadCompletedEvent()
		{
			if (LoadCompleted != null)
			{
				LoadCompleted(this,
					new Interface.Event.MediaLoadCompletedEventArgs
					{
						MediaElement = MediaElement
					});
			}
			LoadCompleted = null;
		}

		protected virtual void Dispose(bool disposing)
		{
			if (!_disposed)
			{
				if (disposing)
				{
					if (MediaElement != null)
					{
						MediaElement.Dispose();
						MediaElement = null;
					}
				}
				_disposed = true;
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
