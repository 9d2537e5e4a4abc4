using Lanvania.Interface.Framework;
using Lanvania.Interface.Manager;
using UnityEngine;

namespace Lanvania.Mercury
{
    /// <summary>
    /// The base of a reward scene's UI factory: it finds the scene's main camera and the UI's audio source; the scene's
    /// factory then builds its controller.
    /// </summary>
    public abstract class UIFactory
    {
        protected Camera _camera;
        protected IAnalytics _analytics;
        protected ILogger _logger;
        protected IPauseScreen _pauseScreen;
        protected AudioSource _uiAudioSource;
        protected IAudioSourceFactory _audioSourceFactory;

        protected UIFactory(IAnalytics analytics, IAudioSourceFactory audioSourceFactory, ILogger logger, IPauseScreen pauseScreen)
        {
            _analytics = analytics;
            _audioSourceFactory = audioSourceFactory;
            _logger = logger;
            _pauseScreen = pauseScreen;
        }

        /// <summary>Sets up the camera and the UI audio source; the base builds no controller (null).</summary>
        public virtual IUIController Create(ISceneManager sceneManager)
        {
            _camera = Camera.main;
            _uiAudioSource = _audioSourceFactory.Get2DAudioSource(AudioSourceType.UI);
            return null;
        }
    }
}
