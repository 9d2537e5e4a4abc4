using System;
using System.Collections.Generic;
using System.Linq;
using Lanvania.Activities.Recording;
using Lanvania.Interface.Enum;
using Lanvania.Interface.Event;
using Lanvania.Interface.Framework;
using Lanvania.Interface.Media;
using Lanvania.Interface.Primitives;
using Lanvania.Interface.Sprites;
using Lanvania.Common.Extensions;
using UnityEngine;

namespace Lanvania.Activities.Media
{
    /// <summary>
    /// Wraps one named media element: the first constructor starts its downloads at once, and a
    /// started playback passes the source's cue and volume events on to this object's subscribers.
    /// </summary>
    public class Audio : IDisposable, IDownloadable, IAudio, IPausable
    {
        /// <summary>
        /// An <see cref="AudioGraph"/> object used to graph changes in the sound level.
        /// </summary>
        protected AudioGraph _graph;
        private IAudioSource _audioSource;
        private ISoundChannel _soundChannel;
        /// <summary>
        /// Starts with a no-op handler, so the event is never null and a list longer than one entry
        /// means an outside subscriber exists.
        /// </summary>
        public event EventHandler<AudioSampledEventArgs> VolumeLevelUpdated = (a, b) => {};

        public Audio(
            IMediaElementLoaderFactory mediaElementLoaderFactory,
            IMediaSet mediaSet,
            string mediaName,
            AudioType audioType,
            AudioRequirement requirement = AudioRequirement.Best)
        {
            MediaSet = mediaSet;
            AudioName = mediaName;
            AudioType = audioType;
            AudioDownloaders = new List<IMediaElementLoader>();
            AudioRequirement = requirement;
            TotalTime = 0;
            // Null records are skipped, and each loader starts loading here, before Download is
            // ever called.
            foreach (var audioRecord in AudioSequenceHelper.GetAudioRecords(this))
            {
                if (audioRecord != null)
                {
                    var downloader = mediaElementLoaderFactory.Create(audioRecord);
                    downloader.Load();
                    AudioDownloaders.Add(downloader);
                }
            }
            // Dispose later detaches this handler from the graph.
            _graph = new AudioGraph { NotificationThreshold = 2 };
            _graph.MaximumCalculated += _graph_MaximumCalculated;
        }

        /// <summary>
        /// Dynamically load a audio from the game object
        /// </summary>
        /// <param name="soundChannel"></param>
        /// <param name="mediaName"></param>
        public Audio(ISoundChannel soundChannel,
            string mediaName = null)
        {
            // With no name given, AudioName is left null.
            if (mediaName != null)
            {
                AudioName = mediaName;
            }
            // soundChannel must not be null, because SetSoundChannel reads its AudioSource.
            SetSoundChannel(soundChannel);
            // No downloaders: the sound is the channel's own.
            AudioDownloaders = new List<IMediaElementLoader>();
            _graph = new AudioGraph { NotificationThreshold = 2 };
            _graph.MaximumCalculated += _graph_MaximumCalculated;
        }
        private void _graph_MaximumCalculated(object sender, MaxSampleEventArgs e)
        {
            if (VolumeLevelUpdated != null)
            {
                // For a nonzero floating-point sample this doubles it, so 0.3 gives 0.6. A zero
                // sample gives zero (1/0 is infinity, 1/infinity is 0), which closes the mouth.
                float volume = e.Sample + (1 / (1 / e.Sample));
                VolumeLevelUpdated(sender, new AudioSampledEventArgs(volume));
            }
        }

        public Activity Activity { get; protected set; }

        /// <summary>
        /// IMediaSet that we are getting our media element from to create our audio position.
        /// Media element is constructed with the same media set name and current language set.
        /// </summary>
        public IMediaSet MediaSet { get; protected set; }

        /// <summary>
        /// Media Element name that we are getting asset(s) from.
        /// Media element is constructed with the same media element name.
        /// </summary>
        public String AudioName { get; protected set; }

        /// <summary>
        /// The audio type that sets the priority of the audio which is used to determine whether it can
        /// interrupt another audio source that is already playing.
        /// </summary>
        public AudioType AudioType { get; protected set; }

        /// <summary>
        /// A list of downloaders created by this audio object, that gets the audio text and sound.
        /// </summary>
        public List<IMediaElementLoader> AudioDownloaders { get; protected set; }

        /// <summary>
        /// AudioRequirement enum that indicates how these audio will be downloaded. It is translated
        /// downstream when creating Medias to <see cref="MediaRequirement"/>
        /// </summary>
        public AudioRequirement AudioRequirement { get; protected set; }

        /// <summary>
        /// These setters do nothing until a sound channel or audio source has been assigned.
        /// </summary>
        public void SetVolume(float volume)
        {
            if (_audioSource != null)
            {
                _audioSource.Volume = volume;
            }
        }

        public void SetPitch(double pitch)
        {
            if (_audioSource != null)
            {
                _audioSource.SetPitch(pitch);
            }
        }

        public void SetLoop(bool loop)
        {
            if (_audioSource != null)
            {
                _audioSource.Loop = loop;
            }
        }

        public ISoundChannel GetSoundChannel()
        {
            return _soundChannel;
        }

        public void SetSoundChannel(ISoundChannel soundChannel)
        {
            _soundChannel = soundChannel;
            // SetAudioSource can later replace the source while keeping this channel, and Dispose
            // releases only the channel.
            _audioSource = soundChannel.AudioSource;
        }

        /// <summary>
        ///     Assigns an audio source to this mixer.
        /// </summary>
        /// <param name="audioSource"></param>
        public void SetAudioSource(IAudioSource audioSource)
        {
            _audioSource = audioSource;
        }

        /// <summary>
        /// <see cref="IPausable"/>. Informs StateManager that this is a critical audio to wait for when StateManager.
        /// WaitForAll() is called.
        /// </summary>
        public void Play()
        {
            this._internal_Start();
        }

        /// <summary>
        /// The current playback position, in seconds.
        /// </summary>
        public float Time
        {
            get
            {
                // Reads 0 and ignores writes while paused or before Start, because IsPlaying is
                // false then.
                return this.IsPlaying ? _audioSource.Time : 0;
            }
            set
            {
                if(this.IsPlaying)
                _audioSource.Time = value;
            }
        }

        /// <summary>
        /// Gets the legnth of the current playback, in seconds.
        /// </summary>
        public float TotalTime { get; private set; }

        #region Events 

        /// <summary>
        /// An event raised when a marker is reached during audio playback.
        /// </summary>
        public event CuePointReachedEventHandler CuePointReached;

        public void RaiseStartedEvent(object sender, AudioEventArgs e)
        {
            if (Started != null)
            {
                Started(sender, e);
            }
            if (_audioSource != null)
            {
                // Each start adds these handlers and RaiseStoppedEvent removes them, so every
                // start must be paired with a stop or cues will be raised twice.
                _audioSource.CuePointReached += AudioSourceMarkerReached;
                _audioSource.VolumeLevelUpdated += AudioSourceOnVolumeLevelUpdated;

                if (VolumeLevelUpdated != null && VolumeLevelUpdated.GetInvocationList().Length > 1) //if it has a subscriber besides _graph, which is always the first
                {
                    _audioSource.IsVolumeEventSubscribed = true;
                }

            }
        }

        private void AudioSourceOnVolumeLevelUpdated(object sender, AudioSampledEventArgs audioSampledEventArgs)
        {
            if (VolumeLevelUpdated != null)
            {
                // Samples are not forwarded directly: the graph decides when a maximum is reported
                // through _graph_MaximumCalculated.
                _graph.OnSample(sender, audioSampledEventArgs);
            }
        }

        private void AudioSourceMarkerReached(object sender, CuePointReachedEventArgs e)
        {
            if (CuePointReached != null)
            {
                CuePointReached(sender, e);
            }
        }
        public void RaiseStoppedEvent(object sender, AudioEventArgs e)
        {
            this.Completed();
            if (Stopped != null)
            {
                Stopped(sender, e);
            }
            if (_audioSource != null)
            {
                _audioSource.CuePointReached -= AudioSourceMarkerReached;
                _audioSource.VolumeLevelUpdated -= AudioSourceOnVolumeLevelUpdated;
                if (VolumeLevelUpdated != null && VolumeLevelUpdated.GetInvocationList().Length > 1) //if it has a subscriber besides _graph, which is always the first
                {
                    _audioSource.IsVolumeEventSubscribed = false;
                }
                // Resets pitch so a value from SetPitch does not carry over into the next playback
                // on this source.
                _audioSource.SetPitch(1);
            }
            _graph_MaximumCalculated(this, new MaxSampleEventArgs(0));    //We want to make sure that our mouth fully closes when playback finishes.
        }

        /// <summary>
        /// An event raised when the audio playback has started.
        /// </summary>
        public event AudioEventHandler Started;
        /// <summary>
        /// An event raised when the audio playback has stopped 
        /// </summary>
        public event AudioEventHandler Stopped;

        /// <summary>
        /// An event raised when resources used by this <see cref="Audio"/> are released.
        /// </summary>
        public event EventHandler Disposed;

        #endregion
        #region IDownloadable

        public DownloadWaitEvent Download()
        {
            // Every call builds a new AudioSequence over this audio.
            return new AudioSequence(this).Download();
        }

        public bool IsDownloaded
        {
            get
            {
                // An empty downloader list counts as downloaded.
                foreach (IMediaElementLoader asset in this.AudioDownloaders)
                {
                    if (!asset.CheckDownloadStatus())
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        #endregion

        #region IPausable Members


        /// <summary>
        /// Indicates whether or not we have called the Start() method.
        /// </summary>
        public Boolean HasStartBeenCalled { get; set; }

        /// <summary>
        /// Indicates whether or not the IPausable has reported to its entry that it has started
        /// </summary>
        public Boolean HasOnStartedBeenCalled { get; set; }

        /// <summary>
        /// The number of times this <see cref="IPausable"/> has been paused.
        /// </summary>
        /// <remarks>
        /// If greater than or equal to <c>1</c> then this 
        /// <see cref="IPausable"/> has been paused and is not considered running, but still loaded. 
        /// IT WILL DISPLAY!
        /// </remarks>
        public Int32 PauseCount { get; set; }

        /// <summary>
        /// Determines whether this <see cref="IPausable"/> is paused.
        /// </summary>
        /// <returns>
        ///     <list type="table">
        ///         <item>
        ///             <description>True</description>
        ///             <description>If <see cref="PauseCount" /> is greater than or equal to <c>1</c></description>
        ///         </item>
        ///         <item>
        ///             <description>False</description>
        ///             <description>If <see cref="PauseCount" /> is equal to <c>0</c></description>
        ///         </item>
        ///     </list>
        /// </returns>
        public Boolean IsPaused
        {
            get
            {
                return PauseCount > 0;
            }
        }

        /// <summary>
        /// Determines whether the underlying object owned by this <see cref="IPausable"/>
        /// is currently running.
        /// </summary>
        public Boolean IsPlaying
        {
            get
            {
                // True only after Start and while no pause is outstanding, so even one pause makes
                // Time read 0.
                return HasStartBeenCalled && !IsPaused;
            }
        }

        /// <summary>
        /// Called when this <see cref="IPausable"/> is started.
        /// </summary>
        public void OnStart()
        {
            // TotalTime is read from the source only here, so it stays 0 until playback starts.
            TotalTime = CalculateTotalTime();
            _audioSource.Play();
        }

        private float CalculateTotalTime()
        {
            return _audioSource.TotalTime;
        }

        /// <summary>
        ///  Called when this <see cref="IPausable"/> is stopped.
        /// </summary>
        public void OnStop()
        {
            // Only stop tolerates a missing source; start, pause and resume need one assigned.
            if (_audioSource != null)
                _audioSource.Stop();
        }

        /// <summary>
        /// Called when this <see cref="IPausable"/> is paused.
        /// </summary>
        public void OnPause()
        {
            _audioSource.Pause();
        }

        /// <summary>
        /// Called when this <see cref="IPausable"/> is resumed.
        /// </summary>
        public void OnResume()
        {
            _audioSource.Resume();
        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Releases the underlying <see cref="ISoundChannel"/> and all sound buffers.
        /// </summary>
        public void Dispose()
        {
            // Subscribers are cleared before the channel is disposed, so teardown raises no
            // Started, Stopped or cue events, and Disposed is raised last.
            CuePointReached = null;
            Started = Stopped = null;
            if (_soundChannel != null)
            {
                _soundChannel.Dispose();
            }
            if (_graph != null)
            {
                _graph.MaximumCalculated -= this._graph_MaximumCalculated;
            }
            Disposed.RaiseEvent(this, new EventArgs());
        }

        #endregion
    }
}
