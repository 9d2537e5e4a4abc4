/*
 * Cue points are sorted by their millisecond times once, then walked with the index _nextCue,
 * which only moves forward until Play, a seek or a loop restart resets it. Each Update compares
 * the play position with the previous frame's to spot a restart, fires every cue up to the current
 * time, samples the output for the volume event when asked, and finishes when the source has
 * stopped on its own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lanvania.Activities.Media.AudioFiles;
using Lanvania.Interface.Event;
using Lanvania.Interface.Framework;
using Lanvania.Interface.Media;
using UnityEngine;

namespace Uniject.Impl
{
	/// <summary>
	/// A sound channel on its own engine object with an AudioSource playing the clip. Each frame it
	/// raises the cue points the play position has passed, and Finished when a clip that does not
	/// loop has played to its end.
	/// </summary>
	public class UnitySoundChannel : ComponentBase, ISoundChannel, IAudioSource
	{
		private readonly UnityGameObject _gameObject;
		private readonly UnityEngine.AudioSource _source;
		private readonly List<CuePoint> _cuePoints;
		private int _nextCue;
		private float _lastTime;
		private bool _playing;
		private bool _paused;

		public UnitySoundChannel(UnityGameObject gameObject, AudioClip clip, List<CuePoint> cuePoints)
			: base(gameObject)
		{
			_gameObject = gameObject;
			gameObject.Name = "SoundChannel";
			_source = gameObject.Obj.AddComponent<UnityEngine.AudioSource>();
			_source.clip = clip;
			// A null list means no cues; sorting builds a new list, so later changes to the
			// caller's list have no effect.
			_cuePoints = (cuePoints ?? new List<CuePoint>()).OrderBy(c => c.Time).ToList();
		}

		public IAudioSource AudioSource
		{
			get { return this; }
		}

		public event CuePointReachedEventHandler CuePointReached;
		public event EventHandler<AudioSampledEventArgs> VolumeLevelUpdated;
		public event EventHandler Finished;

		public bool IsVolumeEventSubscribed { private get; set; }

		public float Volume
		{
			set { _source.volume = value; }
		}

		public bool Loop
		{
			set { _source.loop = value; }
		}

		public void SetPitch(double pitch)
		{
			_source.pitch = (float) pitch;
		}

		public float Time
		{
			get { return _source.time; }
			set
			{
				_source.time = value;
				_lastTime = value;
				// Skips the cues before the new position: seeking to 2.5 s with cues at 1000, 2500
				// and 4000 ms sets _nextCue to 1, so the 2500 cue fires on the next Update.
				_nextCue = _cuePoints.Count(c => c.Time < value * 1000f);
			}
		}

		public float TotalTime
		{
			get { return _source.clip == null ? 0f : _source.clip.length; }
		}

		public void Play()
		{
			_source.Play();
			_playing = true;
			_paused = false;
			// Play restarts the cue walk from the first cue.
			_nextCue = 0;
			_lastTime = 0f;
		}

		public void Stop()
		{
			_source.Stop();
			_playing = false;
		}

		public void Pause()
		{
			_source.Pause();
			_paused = true;
		}

		public void Resume()
		{
			_source.UnPause();
			_paused = false;
		}

		protected override void Update()
		{
			if (!_playing || _paused)
			{
				return;
			}
			var ended = !_source.isPlaying;
			// When the source stops by itself, the clip length is used as the time, so every
			// remaining cue fires before Finished.
			var time = ended ? TotalTime : _source.time;
			// A lower position than last frame's first flushes every remaining cue of the old
			// pass, then restarts the walk for the new one.
			if (time < _lastTime)
			{
				// A looping clip started over.
				RaiseCues(float.MaxValue);
				_nextCue = 0;
			}
			_lastTime = time;
			RaiseCues(time * 1000f);
			if (IsVolumeEventSubscribed && VolumeLevelUpdated != null)
			{
				// Reads the latest 256 output samples of channel 0 and reports the largest
				// absolute value as a peak level.
				var samples = new float[256];
				_source.GetOutputData(samples, 0);
				VolumeLevelUpdated(this, new AudioSampledEventArgs(samples.Max(Math.Abs)));
			}
			if (ended)
			{
				// Cleared before Finished is raised, so a handler may call Play again without this
				// Update ending it.
				_playing = false;
				if (Finished != null)
				{
					Finished(this, EventArgs.Empty);
				}
			}
		}

		private void RaiseCues(float milliseconds)
		{
			// Cue times are in milliseconds, and the <= comparison fires a cue that falls exactly
			// on the current position.
			while (_nextCue < _cuePoints.Count && _cuePoints[_nextCue].Time <= milliseconds)
			{
				var cue = _cuePoints[_nextCue++];
				if (CuePointReached != null)
				{
					CuePointReached(this, new CuePointReachedEventArgs(cue));
				}
			}
		}

		public override void Dispose()
		{
			_playing = false;
			// Destroying the object also removes its AudioSource, which stops the sound.
			UnityEngine.Object.Destroy(_gameObject.Obj);
		}
	}
}
