using System.Diagnostics.CodeAnalysis;
using Lanvania.Interface.Enum;
using Lanvania.Interface.Media;
using Lanvania.Interface.Primitives;

namespace Lanvania.Activities.Media
{
	public class AssetBundleDownloader : MediaDownloader
	{
		private bool _disposed;
		/// <summary>
		/// _firstPass is true when caching is on and the file is not yet local. The first pass
		/// fetches the raw file so it can be cached, and the second loads it as a bundle.
		/// </summary>
		private bool _firstPass;

		public AssetBundleDownloader(MediaElementLoaderDependencies dependencies,
			AssetBundleRecord assetBundleRecord)
			: base(dependencies, assetBundleRecord)
		{
		}

		public AssetBundleElement AssetBundle
		{
			get { return (AssetBundleElement) MediaElement; }
		}

		protected override void DownloadFailed()
		{
			// A failed first pass ends the download too: there is nothing to load as a bundle.
			_firstPass = false;
			MediaElement = null;
		}

		protected override void DownloadSucceeded()
		{
			// First pass: cache the file, reset the download state and load again, this time
			// through the bundle client.
			if (_firstPass)
			{
				//Assumes that the bundle is already downloaded, and we want to gather dependencies.
				CacheIfStreamed();
				// The state must be reset and the old client disposed before Load. Load recomputes
				// _firstPass from whether the file is now local.
				_isDownloaded = false;
				_firstPass = false;
				_downloading.Reset();
				WebClient.Dispose();
				Load();
			}
			else
			{
				MediaElement = new AssetBundleElement(WebClient.AssetBundle, MediaRecord.Name);
				WebClient.Dispose();
			}
		}

		public override void Load()
		{
			// We only want to do the the first pass when it is not cached. This is done in order to wait until the dependencies are ready
			_firstPass = Application.CachingMode != CachingMode.None && !FileExistsLocally();
			base.Load();
		}

		public override bool CheckDownloadStatus()
		{
			// The bundle is not done while the first pass is pending, even if that raw download
			// has finished.
			return base.CheckDownloadStatus() && !_firstPass;
		}

		protected override IWebClient CreateWebClient()
		{
			if (_firstPass)
			{
				return base.CreateWebClient();
			}
			return WebClientFactory.CreateBundleClient(MediaPath);
		}

		protected override bool CacheIfStreamed()
		{
			if (_firstPass)
			{
				return base.CacheIfStreamed();
			}
			// Loads made through the bundle client are reported as cached. Only the first pass
			// writes the file.
			return true;
		}

		public override void EnsureCached()
		{
			//Bundles do IO in certain circumstances on the hot path. Don't do IO ever.
		}

		protected override void Dispose(bool disposing)
		{
			if (!_disposed)
			{
				if (disposing && MediaElement != null)
				{
					MediaElement.Dispose();
				}
				_disposed = true;
			}
		}

		protected override void HandleDownloadResult()
		{
			base.HandleDownloadResult();
			CheckDownloadStatus();
		}
	}
}
