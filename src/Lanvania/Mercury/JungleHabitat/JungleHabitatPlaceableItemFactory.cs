/*
 * Builds the jungle habitat's placeable objects and wires each one to the injected services it
 * needs. Create picks a climbable tree or a plain placeable item from the enum member's name,
 * passes the factory itself into the item, and registers the result with the pause manager.
 * CreateBananapult puts the bananapult prefab at a fixed spot, gathers its named child objects
 * into a Bananapult, and adds a banana-bunch placement indicator and loader to the same prefab.
 * SetupPlaceableItem adds extra behaviour to an existing item only for the volcano and Venus
 * flytrap types.
 */
using UnityEngine;
using Uniject;
using Zenject;
using Lanvania.Interface.Framework;
using ILogger = Lanvania.Interface.Framework.ILogger;

namespace Lanvania.Mercury.JungleHabitat
{
    public class JungleHabitatPlaceableItemFactory : IPlaceableItemFactory
    {
        private IEventBus _eventBus;
        private Lanvania.Interface.Primitives.IInput _input;
        private IAnalytics _analytics;
        private IAssetLoader _assetLoader;
        private ITimerFactory _timerFactory;
        private IMonoBehaviourHookFactory _hookFactory;
        private ILaunchableBananaFactory _launchableBananaFactory;
        private IMonkeyFactory _monkeyFactory;
        private IStudentData _studentData;
        /// <summary>
        /// The tutorial arrow bound under the "Bananapult" id; each bananapult made here receives
        /// it.
        /// </summary>
        private ITutorialArrow _bananapultTutorialArrow;
        private ITutorialStateData _tutorialStateData;
        private IAudioSourceFactory _audioSourceFactory;
        private Lanvania.Interface.Primitives.ITime _time;
        private ILogger _logger;
        private IStorePrefabFactory _prefabFactory;
        private IPauseableManager _pauseableManager;
        private IClimbableTreeManager _treeManager;
        private ISellbackManager _sellbackManager;
        private IItemManager _itemManager;
        private Lanvania.Mercury.Utility.Utilities _utilities;
        private IRewardGameTimer _rewardGameTimer;
        private bool _debug = false;

        /// <summary>
        /// The action bound under the "Customizer" id; it is handed to every item that Create
        /// builds.
        /// </summary>
        private ActivatableAction _customizerOpenAction;

        /// <summary>
        /// Only stores the injected services; nothing is created until Create or CreateBananapult
        /// is called.
        /// </summary>
        public JungleHabitatPlaceableItemFactory(
            IEventBus eventBus,
            Lanvania.Interface.Primitives.IInput input,
            Lanvania.Mercury.Utility.Utilities utilities,
            IAnalytics analytics,
            ITimerFactory timerFactory,
            IMonoBehaviourHookFactory hookFactory,
            ILaunchableBananaFactory launchableBananaFactory,
            IMonkeyFactory monkeyFactory,
            IStudentData studentData,
            [Inject("Bananapult")] ITutorialArrow bananapultTutorialArrow,
            ITutorialStateData tutorialStateData,
            IAudioSourceFactory audioSourceFactory,
            Lanvania.Interface.Primitives.ITime time,
            ILogger logger,
            IStorePrefabFactory prefabFactory,
            IPauseableManager pauseableManager,
            IClimbableTreeManager treeManager,
            IAssetLoader assetLoader,
            ISellbackManager sellbackManager,
            [Inject("Store")] IItemManager itemManager,
            [Inject("Customizer")] ActivatableAction customizerOpenAction,
            IRewardGameTimer rewardGameTimer)
        {
            _utilities = utilities;
            _input = input;
            _assetLoader = assetLoader;
            _sellbackManager = sellbackManager;
            _itemManager = itemManager;
            _rewardGameTimer = rewardGameTimer;
            _eventBus = eventBus;
            _analytics = analytics;
            _timerFactory = timerFactory;
            _hookFactory = hookFactory;
            _launchableBananaFactory = launchableBananaFactory;
            _monkeyFactory = monkeyFactory;
            _studentData = studentData;
            _bananapultTutorialArrow = bananapultTutorialArrow;
            _tutorialStateData = tutorialStateData;
            _audioSourceFactory = audioSourceFactory;
            _time = time;
            _logger = logger;
            _prefabFactory = prefabFactory;
            _pauseableManager = pauseableManager;
            _treeManager = treeManager;
            _customizerOpenAction = customizerOpenAction;
        }

        public HabitatPlaceableItem Create(IPlaceableItemsManager placeableItemsManager,
            PlaceableType placeableType, Vector3 position, Quaternion rotation, Vector3 scale)
        {
            HabitatPlaceableItem placeableItem = null;
            // The branch depends on the enum member's name. Any PlaceableType whose name contains
            // "Tree" (a case-sensitive match) becomes a HabitatClimableTree that also gets the
            // tree manager. Volcano has no "Tree" in its name, so it becomes a plain
            // HabitatPlaceableItem.
            if (placeableType.ToString().Contains("Tree"))
            {
                // The factory passes itself in as an argument, so the item holds a reference back
                // to this factory.
                placeableItem = new HabitatClimableTree(_eventBus, _input, _utilities, _analytics,
                    placeableItemsManager, _logger, _hookFactory, _prefabFactory, this, placeableType,
                    position, rotation, scale, _treeManager, _sellbackManager, _itemManager, _customizerOpenAction,
                    _rewardGameTimer);
            }
            else
            {
                placeableItem = new HabitatPlaceableItem(_eventBus, _input, _utilities, _analytics,
                    placeableItemsManager, _logger, _hookFactory, _prefabFactory, this, placeableType,
                    position, rotation, scale, _sellbackManager, _itemManager, _customizerOpenAction, _rewardGameTimer);
            }
            // Both branches reach this point, so every item from Create is registered with the
            // pause manager before it is returned.
            _pauseableManager.Register(placeableItem);
            
            return placeableItem;
        }

        public Bananapult CreateBananapult(string itemPrefabName)
        {
            GameObject itemGameObject = _prefabFactory.CreateItemGameObject(itemPrefabName);
            // The position and rotation are fixed here rather than taken from arguments: the
            // rotation is a turn of -39 degrees about the up axis.
            itemGameObject.transform.position = new Vector3(-4.762f, 0.01f, -1.06f);
            itemGameObject.transform.rotation = Quaternion.Euler(Vector3.up * -39);

            // A 3D audio source is created on the bananapult object, so its sounds come from the
            // bananapult's location.
            AudioSource audioSource = _audioSourceFactory.Create3DAudioSource(itemGameObject);
            // The list runs from Banana_1 to Banana_12, and the Bananapult receives the bananas in
            // that order. Each child must exist, because Transform.Find returns null for a missing
            // name and the .gameObject access would then throw.
            var bananaGameObjects = new System.Collections.Generic.List<GameObject>()
            {
                itemGameObject.transform.Find("Banana_1").gameObject,
                itemGameObject.transform.Find("Banana_2").gameObject,
                itemGameObject.transform.Find("Banana_3").gameObject,
                itemGameObject.transform.Find("Banana_4").gameObject,
                itemGameObject.transform.Find("Banana_5").gameObject,
                itemGameObject.transform.Find("Banana_6").gameObject,
                itemGameObject.transform.Find("Banana_7").gameObject,
                itemGameObject.transform.Find("Banana_8").gameObject,
                itemGameObject.transform.Find("Banana_9").gameObject,
                itemGameObject.transform.Find("Banana_10").gameObject,
                itemGameObject.transform.Find("Banana_11").gameObject,
                itemGameObject.transform.Find("Banana_12").gameObject
            };

            // Besides the services, the Bananapult gets the Joint transform, the banana spawn
            // point under Joint, the collider on Joint/Bananapult1 and the collider on
            // BananapultBase.
            Bananapult bananapult = new Bananapult(_eventBus, _input, _analytics, _assetLoader, _launchableBananaFactory,
                itemGameObject, itemGameObject.transform.Find("Joint"),
                itemGameObject.transform.Find("Joint/BananaInstantiateLocation"), 
                itemGameObject.transform.Find("Joint/Bananapult1").GetComponent<Collider>(),
                itemGameObject.transform.Find("BananapultBase").GetComponent<Collider>(), bananaGameObjects,
                _bananapultTutorialArrow, _studentData, _tutorialStateData, audioSource, _time, _logger);

            // The bananapult is hooked to its game object before it is registered for pausing and
            // given its starting banana count.
            _hookFactory.Create(bananapult, itemGameObject);

            _pauseableManager.Register(bananapult);
            // A new bananapult starts with the banana count taken from student data, not at zero.
            bananapult.SetBananaCount(_studentData.BananasLoaded);

            // The prefab must contain a BananaBunchPlacementIndicator child that has a Collider
            // and a Banana_Bunch child of its own.
            GameObject bananaBunchIndicator = itemGameObject.transform.Find("BananaBunchPlacementIndicator").gameObject;
            Collider collider = bananaBunchIndicator.GetComponent<Collider>();
            GameObject bananaBunchItem = bananaBunchIndicator.transform.Find("Banana_Bunch").gameObject;

            // Unity's GetComponentsInChildren also returns the indicator's own Renderer if it has
            // one. The indicator is typed as PlaceableType.Banana_Bunch.
            PlacementIndicator bananaBunchPlacementIndicator = new JungleHabitatPlacementIndicator(
                bananaBunchItem, collider, bananaBunchIndicator.transform,
                bananaBunchIndicator.GetComponentsInChildren<Renderer>(), new Placement(bananaBunchIndicator.transform),
                PlaceableType.Banana_Bunch, _eventBus);

            _hookFactory.Create(bananaBunchPlacementIndicator, bananaBunchIndicator);

            // The loader is given the indicator and hooked to the same indicator game object.
            BananapultLoader bananapultLoader = new BananapultLoader(_eventBus, bananaBunchPlacementIndicator);
            _hookFactory.Create(bananapultLoader, bananaBunchIndicator);

            // Only the bananapult is returned; the indicator and loader are reachable only through
            // their hooks.
            return bananapult;
        }

        public void SetupPlaceableItem(HabitatPlaceableItem item)
        {
            // Only Volcano and VenusFlyTrap get extra behaviour; any other type leaves the method
            // without changes.
            if (item.PlaceableType == PlaceableType.Volcano)
            {
                AudioSource audioSource = _audioSourceFactory.Create3DAudioSource(item.GameObject);
                // The prefab must contain LavaFlow, Dormant and Eruption children. A LavaFlow
                // component is added to the LavaFlow child directly instead of through the hook
                // factory.
                GameObject lava = item.GameObject.transform.Find("LavaFlow").gameObject;
                lava.AddComponent<LavaFlow>();
                GameObject dormant = item.GameObject.transform.Find("Dormant").gameObject;
                GameObject eruption = item.GameObject.transform.Find("Eruption").gameObject;

                // Each list starts with the ParticleSystem on the Dormant or Eruption object
                // itself, then adds those returned by GetComponentsInChildren.
                var dormantParticleSystems = new System.Collections.Generic.List<ParticleSystem>();
                var eruptionParticleSystems = new System.Collections.Generic.List<ParticleSystem>();
                dormantParticleSystems.Add(dormant.GetComponent<ParticleSystem>());
                eruptionParticleSystems.Add(eruption.GetComponent<ParticleSystem>());
                foreach (var particleSys in dormant.GetComponentsInChildren<ParticleSystem>())
                {
                    dormantParticleSystems.Add(particleSys);
                }
                foreach (var particleSys in eruption.GetComponentsInChildren<ParticleSystem>())
                {
                    eruptionParticleSystems.Add(particleSys);
                }

                // The effects get both particle lists and a new 3D audio source on the volcano,
                // and are hooked to the volcano's game object.
                VolcanoEffects controller = new VolcanoEffects(_eventBus, _assetLoader,
                    dormantParticleSystems, eruptionParticleSystems, audioSource);
                _hookFactory.Create(controller, item.GameObject);
            }
            else if (item.PlaceableType == PlaceableType.VenusFlyTrap)
            {
                // The flytrap uses the item's own Animator, a new 3D audio source on the item and
                // the flytrap clip from the asset loader.
                VenusFlytrap flytrap = new VenusFlytrap(_timerFactory, _monkeyFactory, item.GameObject.transform,
                    item.GameObject.GetComponent<Animator>(),
                    _audioSourceFactory.Create3DAudioSource(item.GameObject),
                    _assetLoader.VenusFlytrapAudioClip);
                _hookFactory.Create(flytrap, item.GameObject);
            }
        }
    }
}
