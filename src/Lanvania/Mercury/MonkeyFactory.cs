/*
 * Spawns the habitat monkey and keeps its colour, texture and hat in step with monkey and hat
 * data, which may arrive before or after the spawn. The download handlers store the results and
 * apply them at once if a monkey already exists; otherwise Create applies whatever has arrived.
 * HatSelected swaps the hat on the head joint and caches hat prefabs by type. Dispose removes the
 * three event handlers added in the constructor.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;
using Lanvania.Interface.Framework;
using Lanvania.Activities;
using Uniject.Impl;
using ILogger = Lanvania.Interface.Framework.ILogger;

namespace Lanvania.Mercury
{
    public class MonkeyFactory : IDisposable, IReady, IMonkeyFactory
    {
        private IAssetLoader _assetLoader;
        private IMonoBehaviourHookFactory _hookFactory;
        private IEventBus _eventBus;
        private IRewardGameTimer _rewardGameTimer;
        private IMonkeyAIFactory _monkeyAIFactory;
        private IMonkeyData _monkeyData;
        private IHatData _hatData;
        private ILogger _logger;
        private Material _monkeyMaterial;

        private Lanvania.Common.Color _monkeyColor;
        private string _monkeyTextureName;
        /// <summary>
        /// Together with _monkeyCreated and _hatDataDownloaded, this flag covers both orders of
        /// download and spawn.
        /// </summary>
        private bool _monkeyCustomizationDownloaded = false;
        private bool _monkeyCreated = false;
        private GameObject _monkeyHeadJoint;

        private Transform _monkeyTransform;

        private bool _hatDataDownloaded = false;
        private GameObject _currentlyEquippedHat = null;
        private HatType _requestedHatType;
        private string _requestedHatPrefabName = string.Empty;
        /// <summary>
        /// The cache holds loaded hat prefabs keyed by type, not the instances placed on the
        /// monkey.
        /// </summary>
        private Dictionary<HatType, GameObject> _cachedHats = new Dictionary<HatType, GameObject>();

        private ActivatableAction _customizerAction;

        public MonkeyFactory(IEventBus eventBus, IRewardGameTimer rewardGameTimer, 
            IAssetLoader assetLoader, IMonoBehaviourHookFactory hookFactory, 
            IMonkeyAIFactory monkeyAIFactory,
            IMonkeyData monkeyData, IHatData hatData, [Inject("Customizer")] ActivatableAction customizerAction, ILogger logger)
        {
            _logger = logger;
            _assetLoader = assetLoader;
            _hookFactory = hookFactory;
            _eventBus = eventBus;
            _rewardGameTimer = rewardGameTimer;
            _monkeyAIFactory = monkeyAIFactory;
            _monkeyData = monkeyData;
            // The handlers are subscribed in the constructor, so downloads finishing before Create
            // are still recorded.
            _monkeyData.Downloaded += MonkeyDataDownloaded;
            _hatData = hatData;
            _hatData.Downloaded += HatDataDownloaded;
            _hatData.HatSelected += HatSelected;
            _customizerAction = customizerAction;
        }

        /// <summary>
        /// Becomes true once the monkey data download reports back, whether it succeeded or failed;
        /// hat data plays no part in it.
        /// </summary>
        public bool IsReady { get; private set; }

        public void Dispose()
        {
            _monkeyData.Downloaded -= MonkeyDataDownloaded;
            _hatData.Downloaded -= HatDataDownloaded;
            _hatData.HatSelected -= HatSelected;
        }

        private void MonkeyDataDownloaded(object sender, SuccessArgs successArgs)
        {
            if (successArgs.Success)
            {
                _monkeyColor = _monkeyData.LanvaniaColor;
                _monkeyTextureName = _monkeyData.PatternName;
                // If the monkey already exists, the new look is applied now; otherwise Create
                // applies it because of the flag set below.
                if (_monkeyCreated)
                {
                    ApplyMonkeyCustomization();
                }
            }
            else
            {
                _logger.Warning("Downloading MonkeyCustomization failed. Using default monkey instead.");
            }

            // On failure the flag stays clear, so Create keeps the prefab's colour and texture.
            _monkeyCustomizationDownloaded = successArgs.Success;
            IsReady = true;
        }

        /// <summary>
        /// On failure, the requested type and prefab name keep their earlier values and are still
        /// applied if a monkey exists.
        /// </summary>
        private void HatDataDownloaded(object sender, SuccessArgs e)
        {
            if (e.Success)
            {
                _requestedHatType = _hatData.CurrentlyEquippedHatType;
                _requestedHatPrefabName = _hatData.CurrentlyEquippedHatPrefabName;
            }
            else
            {
                _logger.Warning("Downloading HatData failed.");
            }
            if (_monkeyCreated)
            {
                HatSelected(sender, new HatEquippedArgs(_requestedHatType, _requestedHatPrefabName));
            }
            // Set even on failure, so Create also equips whatever request is stored.
            _hatDataDownloaded = true;
        }

        public IDisposable Create()
        {
            // Each call spawns a new monkey and replaces _monkeyTransform, _monkeyMaterial and
            // _monkeyHeadJoint, so only the latest monkey is tracked.
            GameObject monkey = UnityEngine.Object.Instantiate(_assetLoader.MonkeyPrefab);
            _monkeyTransform = monkey.transform;
            monkey.transform.position = new Vector3(5.34f, 0.1f, -2.72f);
            monkey.transform.rotation = Quaternion.identity;
            // Unity's Renderer.material gives this renderer its own material instance, so
            // recolouring it does not touch the prefab's shared material.
            _monkeyMaterial = monkey.transform.Find("MESH/Mesh").GetComponent<Renderer>().material;
            if (_monkeyCustomizationDownloaded)
            {
                ApplyMonkeyCustomization();
            }

            IAI ai = _monkeyAIFactory.Create(monkey);
            HabitatMonkeyController monkeyController = new HabitatMonkeyController(_eventBus, _rewardGameTimer, ai, _monkeyMaterial, _customizerAction);
            _hookFactory.Create(monkeyController, monkey);
            // The head joint is found before the stored hat is equipped, because HatSelected
            // parents the hat to it.
            _monkeyHeadJoint = monkey.transform.Find("BND/monkey14:Neck_BND/monkey14:Head_BND").gameObject;
            if (_hatDataDownloaded)
            {
                HatSelected(null, new HatEquippedArgs(_requestedHatType, _requestedHatPrefabName));
            }
            // Set last, so from here on the download handlers apply changes directly.
            _monkeyCreated = true;
            return monkeyController;
        }

        public Transform GetMonkeyTransform()
        {
            return _monkeyTransform;
        }

        /// <summary>
        /// Called by the hat data's HatSelected event, by HatDataDownloaded and by Create, which
        /// passes a null sender.
        /// </summary>
        public void HatSelected(object sender, HatEquippedArgs e)
        {
            // The old hat is removed first, so HatType.none simply leaves the monkey without a
            // hat.
            if (_currentlyEquippedHat != null)
            {
                GameObject.Destroy(_currentlyEquippedHat);
            }
            if (e.HatType == HatType.none)
            {
                return;
            }
            GameObject hatGO = null;
            if (_cachedHats.ContainsKey(e.HatType))
            {
                hatGO = _cachedHats[e.HatType];
            }
            // A cached entry that is null, or a type not yet cached, triggers a load, whose result
            // replaces the entry.
            if (hatGO == null)
            {
                hatGO = _assetLoader.Hat(e.PrefabName);
                _cachedHats[e.HatType] = hatGO;
            }
            // The new instance sits at zero offset on the head joint, with a local rotation of (0,
            // 180, -90) and unit scale.
            GameObject hat = GameObject.Instantiate(hatGO);
            hat.transform.parent = _monkeyHeadJoint.transform;
            hat.transform.localPosition = Vector3.zero;
            hat.transform.localRotation = Quaternion.Euler(0, 180, -90);
            hat.transform.localScale = Vector3.one;
            _currentlyEquippedHat = hat;

        }

        private void ApplyMonkeyCustomization()
        {
            // The colour is always applied. The texture, looked up by the pattern name, replaces
            // the current one only when the lookup is not null.
            _monkeyMaterial.color = _monkeyColor.ToUnityColor();
            Texture2D texture2D = _assetLoader.MonkeyCustomizerSkinColorTexture(_monkeyTextureName);
            if (texture2D != null)
            {
                _monkeyMaterial.mainTexture = texture2D;
            }
        }
    }
}
