/*
 * Serves an already recorded clip: the constructor marks the loader as downloaded and sets its
 * element directly.
 */
using System.Collections.Generic;
using Lanvania.Activities.Media.AudioFiles;
using Lanvania.Interface.Media;
using Lanvania.Interface.Primitives;

namespace Lanvania.Activities.Media
{
	public class AudioRecordingDownloader : AudioDownloader
	{
		public AudioRecordingDownloader(MediaElementLoaderDependencies dependencies,
			AudioRecord audioRecord, IAudioClip clip)
			: base(dependencies, audioRecord)
		{
			_isDownloaded = true;
			// The cast picks the cue-point constructor, because a bare null would be ambiguous
			// with the byte-array one.
			MediaElement = new AudioElement(clip, (List<CuePoint>) null);
		}
	}
}
