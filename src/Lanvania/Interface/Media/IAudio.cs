/*
 * An audio that can be downloaded, paused and played on a sound channel that can be set. It holds
 * its downloaders and raises Started, Stopped and CuePointReached, and exposes Raise methods so
 * other code can fire the first two.
 */
using System.Collections.Generic;
using Lanvania.Interface.Enum;
using Lanvania.Interface.Event;
using Lanvania.Interface.Framework;

namespace Lanvania.Interface.Media
{
	public interface IAudio : IDownloadable, IPausable
	{
		string AudioName { get; }
		AudioType AudioType { get; }
		List<IMediaElementLoader> AudioDownloaders { get; }
		void Play();
		void SetSoundChannel(ISoundChannel soundChannel);
		ISoundChannel GetSoundChannel();
		void RaiseStartedEvent(object sender, AudioEventArgs e);
		void RaiseStoppedEvent(object sender, AudioEventArgs e);
		event AudioEventHandler Started;
		event AudioEventHandler Stopped;
		event CuePointReachedEventHandler CuePointReached;
	}
}
