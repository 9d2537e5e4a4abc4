using System;
using Lanvania.Interface.Event;

namespace Lanvania.Interface.Media
{
	/// <summary>
	/// Plays one clip; raises the clip's cue points as playback passes them.
	/// </summary>
	public interface IAudioSource
	{
		float Volume { set; }
		void SetPitch(double pitch);
		bool Loop { set; }
		/// <summary>The play position, in seconds.</summary>
		float Time { get; set; }
		/// <summary>The clip's length, in seconds.</summary>
		float TotalTime { get; }
		void Play();
		void Stop();
		void Pause();
		void Resume();
		event CuePointReachedEventHandler CuePointReached;
		event EventHandler<AudioSampledEventArgs> VolumeLevelUpdated;
		bool IsVolumeEventSubscribed { set; }
		/// <summary>Raised when playback reaches the end of a clip that does not loop.</summary>
		event EventHandler Finished;
	}
}
