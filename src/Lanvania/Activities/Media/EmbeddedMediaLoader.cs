using Lanvania.Interface.Media;

namespace Lanvania.Activities.Media
{
	/// <summary>
	/// Loads a record from the media shipped with the application ("EmbeddedMedia/<name><ext>"),
	/// at once on Load.
	/// </summary>
	public abstract class EmbeddedMediaLoader : MediaElementLoader
	{
		protected readonly MediaElementLoaderDependencies Dependencies;
		protected readonly MediaRecord MediaRecord;
		private bool _loaded;

		protected EmbeddedMediaLoader(MediaElementLoaderDependencies dependencies, MediaRecord mediaRecord)
		{
			Dependencies = dependencies;
			MediaRecord = mediaRecord;
		}

		protected string EmbeddedPath
		{
			get { return Dependencies.MediaPathResolver.BuildEmbeddedPath(MediaRecord.Name, MediaRecord.Md5Url); }
		}

		/// <summary>Nothing is downloaded.</summary>
		public override int DownloadedSize
		{
			get { return 0; }
		}

		public override void Load()
		{
			if (_loaded)
			{
				return;
			}
			MediaElement = LoadElement();
			_loaded = true;
			FireDownloadCompletedEvent();
		}

		protected abstract MediaElement LoadElement();

		public override bool CheckDownloadStatus()
		{
			return _loaded;
		}

		public override void MarkForRedownload()
		{
			if (MediaElement != null)
			{
				MediaElement.Dispose();
				MediaElement = null;
			}
			_loaded = false;
		}

		/// <summary>
		/// Shipped media is never written to the media folder.
		/// </summary>
		public override void EnsureCached()
		{
		}
	}
}
