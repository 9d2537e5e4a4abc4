using Lanvania.Interface.Framework;
using Uniject;
using UnityEngine;

namespace Lanvania.Mercury
{
    /// <summary>
    /// The base of a reward scene's UI controller: it holds what every scene's UI uses, and when the student leaves
    /// (Let's Go) the tutorial arrows are put away as when the time runs out.
    /// </summary>
    public abstract class UIController : IUIController
    {
        protected IEventBus _eventBus;
        protected IAnalytics _analytics;
        protected ICamera _camera;
        protected IInputController _inputController;
        protected IAudioSourceManager _audioSourceManager;
        protected ITutorialArrow _storeTutorialArrow;
        protected ITutorialArrow _customizerTutorialArrow;
        protected AudioSource _uiAudioSource;
        protected AudioClip _buttonPress;
        protected ILetsGoButton _letsGoButton;

        protected UIController(IEventBus eventBus, IAnalytics analytics, ICamera camera, IInputController inputController,
            IAudioSourceManager audioSourceManager, ITutorialArrow storeTutorialArrow, ITutorialArrow customizerTutorialArrow,
            AudioSource uiAudioSource, AudioClip buttonPress, ILetsGoButton letsGoButton)
        {
            _eventBus = eventBus;
            _analytics = analytics;
            _camera = camera;
            _inputController = inputController;
            _audioSourceManager = audioSourceManager;
            _storeTutorialArrow = storeTutorialArrow;
            _customizerTutorialArrow = customizerTutorialArrow;
            _uiAudioSource = uiAudioSource;
            _buttonPress = buttonPress;
            _letsGoButton = letsGoButton;
            _letsGoButton.OnLetsGo += OutOfTime;
        }

        public abstract void Start();

        public virtual void Dispose()
        {
            _letsGoButton.OnLetsGo -= OutOfTime;
        }

        /// <summary>The session is over: the store and customizer arrows go.</summary>
        protected void OutOfTime()
        {
            _storeTutorialArrow.Stop();
            _customizerTutorialArrow.Stop();
        }
    }
}
