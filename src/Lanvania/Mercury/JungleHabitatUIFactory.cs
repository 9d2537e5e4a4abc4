/*
 * Extends UIFactory and uses fields it does not set itself: _camera, _uiAudioSource, _analytics,
 * _logger and _pauseScreen. The constructor forwards analytics, the audio source factory, logger
 * and pause screen to the base class and stores everything else. Create runs the base Create,
 * reads welcome, monkey tutorial and store tutorial clips and messages from the asset loader, then
 * spawns the customizer widget prefab. It returns a new JungleHabitatUIController built from all
 * of these.
 */
using Uniject;
using Zenject;
using UnityEngine;
using Lanvania.Interface.Framework;
using ILogger = Lanvania.Interface.Framework.ILogger;

namespace Lanvania.Mercury
{
    /// <summary>
    /// Assembles the jungle habitat UI controller from injected menus, tutorial arrows and
    /// asset-loader clips and messages, and puts the monkey customizer widget in the scene.
    /// </summary>
    public class JungleHabitatUIFactory : UIFactory
    {
        private IEventBus _eventBus;
        private IRewardGameTimer _rewardGameTimer;
        private IAdminMenu _adminMenu;
        private IAdminPasswordMenu _adminPasswordMenu;
        private IAssetLoader _assetLoader;
        private IInputController _inputController;
        /// <summary>
        /// The five arrows share one interface and are told apart by their Inject ids: Store,
        /// Customizer, BananaButton, BananaPlacement and Bananapult.
        /// </summary>
        private ITutorialArrow _storeTutorialArrow;
        private ITutorialArrow _customizerTutorialArrow;
        private ITutorialArrow _bananaButtonTutorialArrow;
        private ITutorialArrow _bananaPlacementTutorialArrow;
        private ITutorialArrow _bananapultTutorialArrow;
        /// <summary>
        /// Two actions of the same type, bound under the "Customizer" and "Store" ids.
        /// </summary>
        private ActivatableAction _customizerAction;
        private ActivatableAction _storeAction;
        private ITutorialStateData _tutorialStateData;
        private IHatData _hatData;
        private IMonkeyData _monkeyData;
        private IPlaceableItemsManager _placeableItemsManager;
        private IStudentData _studentData;
        private IInstructionFactory _instructionFactory;
        private IAudioSourceManager _audioSourceManager;
        /// <summary>
        /// The confirm menu bound under the "Sellback" id.
        /// </summary>
        private IConfirmMenu _sellbackConfirmMenu;
        private ILetsGoButton _letsGoButton;
        private Lanvania.Interface.IInstantiator _instantiator;

        /// <summary>
        /// The Inject ids on the parameters pick which binding fills each arrow, action and menu.
        /// analytics, audioSourceFactory, logger and pauseScreen go to the base constructor.
        /// </summary>
        public JungleHabitatUIFactory(IEventBus eventBus, IRewardGameTimer rewardGameTimer,
            IAdminMenu adminMenu, IAdminPasswordMenu adminPasswordMenu, IAnalytics analytics, IAssetLoader assetLoader,
            IUIRootFactory uiRootFactory, IInputController inputController,
            [Inject("Store")] ITutorialArrow storeTutorialArrow,
            [Inject("Customizer")] ITutorialArrow customizerTutorialArrow,
            [Inject("BananaButton")] ITutorialArrow bananaButtonTutorialArrow,
            [Inject("BananaPlacement")] ITutorialArrow bananaPlacementTutorialArrow,
            [Inject("Bananapult")] ITutorialArrow bananapultTutorialArrow,
            [Inject("Customizer")] ActivatableAction customizerAction,
            [Inject("Store")] ActivatableAction storeAction, ITutorialStateData tutorialStateData,
            IHatData hatData, IMonkeyData monkeyData, 
            IAudioSourceFactory audioSourceFactory,
            IPlaceableItemsManager placeableItemsManager,
            IStudentData studentData, IInstructionFactory instructionFactory,
            IAudioSourceManager audioSourceManager, 
            [Inject("Sellback")] IConfirmMenu sellConfirmMenu,
            ILogger logger, Lanvania.Interface.Manager.IPauseScreen pauseScreen,
            ILetsGoButton letsGoButton, Lanvania.Interface.IInstantiator instantiator) : base(analytics, audioSourceFactory, logger, pauseScreen)
        {
            _eventBus = eventBus;
            _rewardGameTimer = rewardGameTimer;
            _adminMenu = adminMenu;
            _adminPasswordMenu = adminPasswordMenu;
            _assetLoader = assetLoader;
            _inputController = inputController;
            _storeTutorialArrow = storeTutorialArrow;
            _customizerTutorialArrow = customizerTutorialArrow;
            _bananaPlacementTutorialArrow = bananaPlacementTutorialArrow;
            _bananaButtonTutorialArrow = bananaButtonTutorialArrow;
            _bananapultTutorialArrow = bananapultTutorialArrow;
            _customizerAction = customizerAction;
            _storeAction = storeAction;
            _tutorialStateData = tutorialStateData;
            _hatData = hatData;
            _monkeyData = monkeyData;
            // _audioSourceFactory is declared in the base class, not here.
            _audioSourceFactory = audioSourceFactory;
            _placeableItemsManager = placeableItemsManager;
            _studentData = studentData;
            _instructionFactory = instructionFactory;
            _sellbackConfirmMenu = sellConfirmMenu;
            _letsGoButton = letsGoButton;
            _audioSourceManager = audioSourceManager;
            _instantiator = instantiator;
        }

        public override IUIController Create(ISceneManager sceneManager)
        {
            // The base Create runs before the inherited camera and UI audio source are used below.
            // Its return value is discarded, and the jungle controller is returned instead.
            base.Create(sceneManager);
            // Each clip and message is read from the asset loader every time Create runs, and
            // passed on in clip-and-message pairs.
            AudioClip buttonPressAudioClip = _assetLoader.ButtonPressAudioClip;

            AudioClip welcomeAudioClip = _assetLoader.WelcomeAudioClip;
            string welcomeMessage = _assetLoader.WelcomeMessage;

            AudioClip monkeyTutorialAudioClip = _assetLoader.MonkeyTutorialAudioClip;
            string monkeyTutorialMessage = _assetLoader.MonkeyTutorialMessage;

            AudioClip storeTutorialAudioClip = _assetLoader.StoreTutorialAudioClip;
            string storeTutorialMessage = _assetLoader.StoreTutorialMessage;

            IInstruction instructionPlayer = _instructionFactory.GetInstructionPlayer();
            // The monkey customizer widget shows itself while the customize view is on.
            _instantiator.Instantiate(_assetLoader.MonkeyCustomizerWidgetPrefab);
            // The inherited Unity camera is wrapped in UnityCamera before it goes to the
            // controller.
            var unityCamera = new UnityCamera(_camera);
            return new JungleHabitatUIController(_eventBus, _rewardGameTimer, _adminMenu, _adminPasswordMenu,
                _analytics, unityCamera, _inputController, sceneManager, _placeableItemsManager, _tutorialStateData,
                _studentData, _hatData, _monkeyData, instructionPlayer,
                _sellbackConfirmMenu, _audioSourceManager,
                _logger, _pauseScreen, _letsGoButton,
                _storeTutorialArrow, _customizerTutorialArrow, _bananaButtonTutorialArrow,
                _bananaPlacementTutorialArrow, _bananapultTutorialArrow, _customizerAction, _storeAction,
                _uiAudioSource, buttonPressAudioClip, welcomeAudioClip, welcomeMessage,
                monkeyTutorialAudioClip, monkeyTutorialMessage, storeTutorialAudioClip, storeTutorialMessage);
        }
    }
}
