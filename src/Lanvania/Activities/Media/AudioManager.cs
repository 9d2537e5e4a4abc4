/*
 * Queues instruction audios, starts each one on the first update after its media has downloaded,
 * and tracks those playing until their clip finishes or everything is interrupted. Each request
 * returns a wait event. The event completes when its audio stops, when it is interrupted before
 * starting, or when it has no sound, so callers can wait on it in every case.
 */
using System.Collections.Generic;
using System.Linq;
using Lanvania.Interface.Event;
using Lanvania.Interface.Framework;
using Lanvania.Interface.Manager;
using Lanvania.Interface.Media;

namespace Lanvania.Activities.Media
{
	/// <summary>
	/// Plays audios on sound channels: an audio starts on the first frame it is downloaded, and is
	/// stopped, with its Stopped event, when its clip ends or it is interrupted.
	/// </summary>
	public class AudioManager : ComponentBase, IAudioManager
	{
		private readonly ISoundChannelFactory _soundChannelFactory;
		private readonly ILogger _logger;
		private readonly Dictionary<IAudio, PlayedWaitEvent> _waiting = new Dictionary<IAudio, PlayedWaitEvent>();
		private readonly Dictionary<IAudio, PlayedWaitEvent> _playing = new Dictionary<IAudio, PlayedWaitEvent>();

		public AudioManager(GameObjectBase gameObject, ISoundChannelFactory soundChannelFactory, ILogger logger, int timesThrough)
			: base(gameObject)
		{
			gameObject.Name = "AudioManager";
			_soundChannelFactory = soundChannelFactory;
			_logger = logger;
			TimesThrough = timesThrough;
		}

		/// <summary>How many times the student has been through the activity before.</summary>
		public int TimesThrough { get; private set; }

		public WaitEvent PlayInstruction(IAudio audio, bool interruptOthers)
		{
			if (interruptOthers)
			{
				InterruptAllAudio();
			}
			var played = new PlayedWaitEvent();
			// Keyed by audio, so a repeat request for an audio that is still waiting replaces its
			// earlier event.
			_waiting[audio] = played;
			return played;
		}

		public void InterruptAllAudio()
		{
			foreach (var waiting in _waiting.Values)
			{
				// Waiting audios will never start, so their events are completed here to release
				// anyone waiting on them.
				waiting.Played = true;
			}
			_waiting.Clear();
			// The keys are copied because Stop removes entries from the playing dictionary.
			foreach (var audio in _playing.Keys.ToList())
			{
				Stop(audio);
			}
		}

		protected override void Update()
		{
			// Copied to a list because starting an audio removes it from the waiting dictionary
			// during the loop.
			foreach (var audio in _waiting.Keys.Where(a => a.IsDownloaded).ToList())
			{
				var played = _waiting[audio];
				_waiting.Remove(audio);
				Start(audio, played);
			}
		}

		private void Start(IAudio audio, PlayedWaitEvent played)
		{
			// Only the first loaded audio element among the audio's downloaders is played.
			var element = audio.AudioDownloaders.Select(l => l.MediaElement).OfType<AudioElement>().FirstOrDefault();
			if (element == null)
			{
				_logger.Warning("No sound for audio " + audio.AudioName);
				played.Played = true;
				return;
			}
			var channel = _soundChannelFactory.Create(element.Clip, element.CuePoints);
			audio.SetSoundChannel(channel);
			// When the clip ends, Stop runs, which also disposes this channel.
			channel.AudioSource.Finished += (sender, e) => Stop(audio);
			_playing[audio] = played;
			audio.Play();
			audio.RaiseStartedEvent(this, new AudioEventArgs());
		}

		private void Stop(IAudio audio)
		{
			PlayedWaitEvent played;
			// Returns if the audio is already stopped, so a clip ending after an interrupt is
			// stopped only once.
			if (!_playing.TryGetValue(audio, out played))
			{
				return;
			}
			_playing.Remove(audio);
			audio.OnStop();
			audio.RaiseStoppedEvent(this, new AudioEventArgs());
			audio.GetSoundChannel().Dispose();
			played.Played = true;
		}

		private class PlayedWaitEvent : WaitEvent
		{
			public bool Played;

			public override bool IsComplete
			{
				get { return Played; }
			}
		}
	}
}
