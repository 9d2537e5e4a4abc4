using System;
using System.Collections.Generic;
using Lanvania.Interface.Enum;
using Lanvania.Interface.Factory;
using Lanvania.Interface.Manager;
using Lanvania.Interface.Media;
using Lanvania.Interface.Sprites;
using Lanvania.Interface.Event;
using UnityEngine;

namespace Lanvania.Activities.Media
{
    /// <summary>
    /// AudioAssetManager as a way to create <see cref="IAudio"/> (<see cref="Audio"/>) 
    /// in the Unity side and manage the audios
    /// </summary>
    public class AudioAssetManager : Dictionary<string, IAudio>, IAudioAssetManager
    {
        /// <summary>
        /// Keys are chosen by the caller and may differ from the media name.
        /// </summary>
        private readonly IAudioFactory _audioFactory;
        private readonly IStateManager _stateManager;

        private IMediaSet _mediaSet;

        public AudioAssetManager(IAudioFactory audioFactory, IStateManager stateManager, IMediaSet mediaSet)
        {
            _audioFactory = audioFactory;
            _stateManager = stateManager;
            _mediaSet = mediaSet;
        }

        /// <summary>
        /// Creates at audio object associated with audio file
        /// given the audio name and type.
        /// </summary>
        /// <param name="mediaName">Name of 'Audio' MediaElement</param>
        /// <param name="type">The AudioType enum</param>
        /// <param name="waitForDownload">Indicates whether StateManager will wait for
        /// source to load.</param>
        public void Add(string key, string mediaName, AudioType type = AudioType.Sound, IMediaSet mediaSet=null, bool waitForDownload = true)
        {
            // Assigning through the indexer replaces any audio already stored under the key, and
            // the old one is not disposed here.
            if (mediaSet != null) this[key] = _audioFactory.Create(mediaSet, mediaName, type);
            else this[key] = _audioFactory.Create(_mediaSet, mediaName, type);
            // When false, the download is not handed to the state manager, so nothing waits for
            // it.
            if (waitForDownload)
                _stateManager.WaitFor(this[key].Download());
        }
        public void Add(string mediaName, bool waitForDownload = true)
        {
            // The media name doubles as the key, and the type defaults to Sound.
            this.Add(key: mediaName, mediaName: mediaName, mediaSet: null, waitForDownload: waitForDownload);
        }
        public void Add(string mediaName, AudioType type, bool waitForDownload = true)
        {
            this.Add(key:mediaName, mediaName: mediaName, type: type, mediaSet:null, waitForDownload: waitForDownload);
        }

        /// <summary>
        /// Trys to creats at audio object associated with audio file
        /// given the audio name, if the sprite does not already have a value associated with
        /// the game object name.
        /// </summary>
        /// <param name="mediaName">Name of 'Audio' MediaElement</param>
        /// <param name="type">The AudioType enum</param>
        /// <param name="waitForDownload">Indicates whether StateManager will wait for
        /// the load to finish.</param>
        /// <returns><c>true</c> if the asset was added; otherwise <c>false</c></returns>
        public bool TryAdd(string mediaName, AudioType type = AudioType.Sound, Boolean waitForDownload = true)
        {
            return TryAdd(key: mediaName, mediaName:mediaName, type:type, waitForDownload: waitForDownload);
        }

        public bool TryAdd(string key, string mediaName, AudioType type = AudioType.Sound, Boolean waitForDownload = true)
        {
            // Unlike Add, an existing key leaves its entry untouched.
            if (this.ContainsKey(key))
            {
                return false;
            }

            // Always uses the manager's current default media set.
            this.Add(key:key, mediaName: mediaName, type: type, mediaSet:null, waitForDownload: waitForDownload);
            return true;
        }

        public void ChangeTargetMediaSet(IMediaSet newMediaSet)
        {
            // Only audios added after this call use the new set, and existing entries keep theirs.
            this._mediaSet = newMediaSet;
        }

    }
}
