using System;
using Lanvania.Common.Tasks;
using Lanvania.Interface.Framework;
using Lanvania.Interface.Media;
using Lanvania.Interface.Primitives;

namespace Lanvania.Activities.Media
{
	/// <summary>
	/// Loads one record through a web client: from the local media folder when the file is cached
	/// there, otherwise from the best media server once the chooser has named it. The download
	/// advances when CheckDownloadStatus is polled; the first poll that finds the client done hands
	/// the result to DownloadSucceeded or DownloadFailed and fires LoadCompleted.
	/// </summary>
	public abstract class MediaDownloader : MediaElementLoader
	{
		protected bool _isDownloaded;
		protected readonly VolatileFlag _downloading = new VolatileFlag();
		private readonly MediaElementLoaderDependencies _dependencies;
		private int _downloadedSize;

		protected MediaDownloader(MediaElementLoaderDependencies dependencies, MediaRecord mediaRecord)
		{
			_dependencies = dependencies;
			MediaRecord = mediaRecord;
		}

		protected IWebClient WebClient { get; private set; }
		protected MediaRecord MediaRecord { get; private set; }
		protected string MediaPath { get; private set; }
		protected IStub Stub { get { return _dependencies.Stub; } }
		protected ILogger Logger { get { return _dependencies.Logger; } }
		protected MediaPathResolver MediaPathResolver { get { return _dependencies.MediaPathResolver; } }
		protected IApplication Application { get { return _dependencies.Application; } }
		protected IWebClientFactory WebClientFactory { get { return _dependencies.WebClientFactory; } }

		/// <summary>
		/// The client has finished but its result has not been handled yet.
		/// </summary>
		protected bool JobNeedsFinishing
		{
			get { return !_isDownloaded && WebClient != null && WebClient.IsDone; }
		}

		public override int DownloadedSize
		{
			get { return _downloadedSize; }
		}

		/// <summary>
		/// Starts the download once; later calls do nothing until MarkForRedownload, and nothing
		/// once downloaded. The media path is worked out anew on each start.
		/// </summary>
		public override void Load()
		{
			if (_isDownloaded || !_downloading.IsFirstRequest())
			{
				return;
			}

			if (FileExistsLocally())
			{
				Start(MediaPathResolver.GetLocalUri(MediaRecord.Md5Url));
				return;
			}

			// The remote path is built from the chooser's answer, not from the resolver's remote
			// prefix, which would fix the default server for good if read before the choice.
			_dependencies.MediaServerChooser.GetBestMediaServer(MediaPathResolver.BuildMd5Path(MediaRecord.Md5Url),
				server => Start(MediaPathResolver.BuildUri(server.ToString(), MediaRecord.Md5Url)));
		}

		private void Start(string mediaPath)
		{
			MediaPath = mediaPath;
			WebClient = CreateWebClient();
			_dependencies.NetworkEvents.RequestStarted(MediaPath);
		}

		public override bool CheckDownloadStatus()
		{
			if (JobNeedsFinishing)
			{
				HandleDownloadResult();
			}
			return _isDownloaded;
		}

		public override void MarkForRedownload()
		{
			if (WebClient != null)
			{
				WebClient.Dispose();
				WebClient = null;
			}
			_isDownloaded = false;
			_downloading.Reset();
		}

		/// <summary>
		/// Writes a file that came from a media server to the local media folder.
		/// </summary>
		public override void EnsureCached()
		{
			if (_isDownloaded && WebClient != null && WebClient.Error == null)
			{
				CacheIfStreamed();
			}
		}

		protected bool FileExistsLocally()
		{
			return MediaPathResolver.FileExistsLocally(MediaRecord.Md5Url);
		}

		protected virtual IWebClient CreateWebClient()
		{
			return WebClientFactory.Create(MediaPath);
		}

		/// <summary>
		/// True when the file is in the local media folder, already or by this call.
		/// </summary>
		protected virtual bool CacheIfStreamed()
		{
			if (MediaPathResolver.IsLocalPath(MediaPath))
			{
				return true;
			}
			return _dependencies.MediaCacher.Cache(MediaRecord.Md5Url, WebClient.Bytes);
		}

		/// <summary>
		/// Marks the record downloaded before handing the result on, so that a subclass may start
		/// over from DownloadSucceeded. LoadCompleted fires only if it did not.
		/// </summary>
		protected virtual void HandleDownloadResult()
		{
			_isDownloaded = true;
			_dependencies.NetworkEvents.RequestCompleted(MediaPath, WebClient.Error);
			if (WebClient.Error == null)
			{
				if (!MediaPathResolver.IsLocalPath(MediaPath) && WebClient.Bytes != null)
				{
					_downloadedSize += WebClient.Bytes.Length;
				}
				DownloadSucceeded();
			}
			else
			{
				Logger.Warning("Download of " + MediaRecord.Name + " from " + MediaPath + " failed: " + WebClient.Error);
				DownloadFailed();
			}
			if (_isDownloaded)
			{
				FireDownloadCompletedEvent();
			}
		}

		protected abstract void DownloadSucceeded();

		protected abstract void DownloadFailed();

		/// <summary>
		/// The stub's shared elements, taken on a failed download, are left to the stub.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (MediaElement != null && Stub != null && IsStubElement(MediaElement))
				{
					MediaElement = null;
				}
				if (WebClient != null)
				{
					WebClient.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private bool IsStubElement(MediaElement element)
		{
			foreach (var loader in new[] { Stub.AudioElementLoader, Stub.GraphicElementLoader, Stub.AnimationElementLoader, Stub.VideoElementLoader })
			{
				if (loader != null && loader != this && loader.MediaElement == element)
				{
					return true;
				}
			}
			return false;
		}
	}
}
