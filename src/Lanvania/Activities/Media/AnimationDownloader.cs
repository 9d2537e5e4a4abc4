using System.Diagnostics.CodeAnalysis;
using Lanvania.Interface.Media;
using Uniject;

namespace Lanvania.Activities.Media
{
	[SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable")]
	public class AnimationDownloader : MediaDownloader
	{
		private readonly ITarAnimationParser _tarAnimationParser;

		public AnimationDownloader(MediaElementLoaderDependencies dependencies, AnimationRecord animationRecord)
			: base(dependencies, animationRecord)
		{
			_tarAnimationParser = dependencies.TarAnimationParser;
		}

		protected override void DownloadFailed()
		{
			MediaElement = Stub.AnimationElementLoader.MediaElement;
		}

		/// <summary>
		/// Nothing is built here. CheckDownloadStatus creates the element from the bytes once the
		/// job needs finishing.
		/// </summary>
		protected override void DownloadSucceeded()
		{
		}

		public override bool CheckDownloadStatus()
		{
			// Parsing finishes asynchronously, so the status stays false until the element reports
			// IsReady as well as the base status. A failed download has nothing to parse: the base
			// then falls back to the stub's element.
			if (JobNeedsFinishing && MediaElement == null && WebClient.Error == null)
			{
				MediaElement = new AnimationElement(_tarAnimationParser, WebClient.Bytes, Stub);
			}

			var animation = MediaElement as AnimationElement;
			return (animation != null ? animation.IsReady : WebClient != null && WebClient.Error != null) && base.CheckDownloadStatus();
		}
	}
}
