/*
 * Builds a VideoElement from the web client's movie when the download succeeds, or uses the stub's
 * video element when it fails. The element's path points to the local copy when there is one, and
 * to the remote media path otherwise. A nested IWebClient reports a download that is already done,
 * with no data and no error.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Lanvania.Common.Tasks;
using Lanvania.Interface.Media;
using Lanvania.Interface.Primitives;

namespace Lanvania.Activities.Media
{
	public class VideoDownloader : MediaDownloader
	{
		public VideoDownloader(MediaElementLoaderDependencies dependencies, VideoRecord videoRecord)
			: base(dependencies, videoRecord)
		{
		}

		public override void Load()
		{
			base.Load();
		}

		protected override void DownloadFailed()
		{
			MediaElement = Stub.VideoElementLoader.MediaElement;
		}

		protected override void DownloadSucceeded()
		{
			// Example: if the file is stored locally, the path is the local URI resolved from
			// Md5Url; otherwise it is MediaPath. No byte data is passed to the element.
			var path = FileExistsLocally() ? MediaPathResolver.GetLocalUri(MediaRecord.Md5Url) : MediaPath;

			MediaElement = new VideoElement(WebClient.Movie, path, null);
		}
		private class DownloadNothingWebClient : IDisposable, IWebClient
		{
			public DownloadNothingWebClient()
			{
			}

			public event System.EventHandler<WebClientArgs> OnStart;
			public event System.EventHandler<WebClientArgs> OnSuccess;
			public event System.EventHandler<WebClientArgs> OnFailure;

			public bool IsDone
			{
				get { return true; }
			}

			public string Error
			{
				get { return null; }
			}

			public ITexture2D Texture
			{
				get { return null; }
			}

			public ITexture2D NonReadableTexture
			{
				get { return null; }
			}

			public IAudioClip AudioClip
			{
				get { return null; }
			}

			public string Text
			{
				get { return null; }
			}

			public IMovieTexture Movie
			{
				get { return null; }
			}

			public IAssetBundle AssetBundle { get; private set; }

			public byte[] Bytes
			{
				get { return null; }
			}

			public float Progress
			{
				get { return 1f; }
			}

			public System.Collections.Generic.Dictionary<string, string> ResponseHeaders { get; private set; }

			/// <summary>
			/// Returns a task that has already completed, so awaiting callers go on at once; this
			/// class never raises its events.
			/// </summary>
			public Task<IWebClient> CompletionTask
			{
				get { return Task.FromResult<IWebClient>(this); }
			}

			public void Dispose()
			{
			}
		}
	}
}
