using Lanvania.Interface.Factory;
using Lanvania.Interface.Framework;
using Lanvania.Mercury;
using Lanvania.Mercury.Constants;
using Lanvania.Mercury.Customize;
using Lanvania.Mercury.JungleHabitat;
using Zenject;
using UnityEngine;

/// <summary>
/// Builds the habitat camera controller, hooks it to the camera and registers it for pausing.
/// </summary>
public class JungleHabitatCameraFactory : ICameraFactory
{
    private IEventBus _eventBus;
    private IMonoBehaviourHookFactory _hookFactory;
    private IPauseableManager _pauseableManager;
    private IRandomFactory _randomFactory;
    private Camera _camera;
    private ActivatableAction _customizerAction;
    private ILogger _logger;

    public JungleHabitatCameraFactory(IEventBus eventBus, 
                                      IMonoBehaviourHookFactory hookFactory,
                                      IPauseableManager pauseableManager,
                                      IRandomFactory randomFactory,
                                      Camera camera,
                                      [Inject("Customizer")] ActivatableAction customizerAction,
                                      ILogger logger)
    {
        _eventBus = eventBus;
        _hookFactory = hookFactory;
        _pauseableManager = pauseableManager;
        _randomFactory = randomFactory;
        _camera = camera;
        _customizerAction = customizerAction;
        _logger = logger;
    }

    public void Create()
    {
        HabitatCameraController cameraController = new HabitatCameraController(_eventBus, _randomFactory, _camera.transform, _customizerAction, _logger);
        _hookFactory.Create(cameraController, _camera.gameObject);

        // Registering lets the pause manager pause the camera controller together with other
        // pauseables.
        _pauseableManager.Register(cameraController);

        // This is not the best way to do this, but
        // There is no way to get the Main camera, as it is never loaded in their scene files, and never exists in the real game.
        // In order for me to get to the main camera, it HAS to be found through the FindWithTag. 
        // Even if we add it into the scene files, it will get overridden since it is never in there. 
        // It is either have a main camera in the game, or this line. We need it here since it prevents a game breaker when camera detatch occurs.
        _camera.tag = "MainCamera";
    }
}
