using System;
using Lanvania.Mercury.JungleHabitat;
using UnityEngine;
using Zenject;

namespace Lanvania.Mercury
{
    /// <summary>
    /// Starts the jungle habitat scene: its camera, lights and sand sculptures, the monkey (which can be spun by
    /// dragging it), the placed items and the UI with its tutorial.
    /// </summary>
    public class JungleHabitatInitializer : MonoBehaviour, ISceneManager
    {
        [Inject] private ICameraFactory _cameraFactory;
        [Inject] private ILightingFactory _lightingFactory;
        [Inject] private ISandSculptureFactory _sandSculptureFactory;
        [Inject] private IMonkeyFactory _monkeyFactory;
        [Inject] private IMonoBehaviourHookFactory _hookFactory;
        [Inject] private IPlaceableItemsManager _placeableItemsManager;
        [Inject] private UIFactory _uiFactory;
        private IDisposable _monkey;
        private IUIController _uiController;

        public void Start()
        {
            _cameraFactory.Create();
            _lightingFactory.Create();
            _sandSculptureFactory.Create();
            _monkey = _monkeyFactory.Create();
            var monkeyTransform = _monkeyFactory.GetMonkeyTransform();
            _hookFactory.Create(new SpinMonkeyController(monkeyTransform), monkeyTransform.gameObject);
            _placeableItemsManager.Initialize();
            _uiController = _uiFactory.Create(this);
            _uiController.Start();
        }

        public void OnDestroy()
        {
            if (_uiController != null) _uiController.Dispose();
            if (_monkey != null) _monkey.Dispose();
        }
    }
}
