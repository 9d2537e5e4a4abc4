/*
 * Turns a finished audio download into an AudioElement built from the client's clip and raw bytes,
 * or uses the stub's audio element when the download fails.
 */
using System.Diagnostics.CodeAnalysis;
using Lanvania.Interface.Media;

namespace Lanvania.Activities.Media
{
	[SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable")]
	public class AudioDownloader : MediaDownloader
	{
		public AudioDownloader(MediaElementLoaderDependencies dependencies, AudioRecord audioRecord) : base(dependencies, audioRecord)
		{
		}

		public AudioElement AudioElement
		{
			get { return (AudioElement) MediaElement; }
		}

		protected override void DownloadFailed()
		{
			MediaElement = Stub.AudioElementLoader.MediaElement;
		}

		protected override void DownloadSucceeded()
		{
			// The bytes let the element record its Size and read cue points.
			MediaElement = new AudioElement(WebClient.AudioClip, WebClient.Bytes);
		}
	}
}
