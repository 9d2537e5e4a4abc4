/*
 * Zenject installer for the jungle habitat scene. It first installs the framework module and stops
 * there while a level is loading. Otherwise it binds the habitat's services as singletons, then
 * binds scene objects found by name. Some lookups run now, at install time: the asset loader,
 * manager container, store menu, nav menu, booster messages and tutorial arrows. The rest run
 * inside ToMethod lambdas, only when the binding is resolved. The store's item list is read from a
 * local file during install, so it is in place before anything asks the store for data.
 */
using Lanvania.Common;
using Lanvania.Interface.Primitives;
using Lanvania.Mercury.JungleHabitat;
using Lanvania.Unity3D.SimplyAStar;
using Uniject.Impl;
using UnityEngine;
using Zenject;

namespace Lanvania.Mercury
{
    /// <summary>
    /// Wires the jungle habitat scene: the habitat's services, and the scene objects they use, looked up by name.
    /// </summary>
    public class JungleHabitatModule : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.Install<ILFrameworkModule>();
            // Returning here leaves every binding below unregistered for this install pass.
            if (Application.isLoadingLevel) return;

            // ToSingle gives every consumer of the interface the one shared instance of the named
            // type.
            Container.Bind<Interface.IInstantiator>().ToSingle<Instantiator>();
            Container.Bind<IPauseableManager>().ToSingle<TimeScalePauseManager>();
            Container.Bind<IRewardGameTimer>().ToSingle<DefaultRewardGameTimer>();
            Container.Bind<ITimerFactory>().ToSingle<TimerFactory>();
            Container.Bind<IColors>().ToSingle<Colors>();
            Container.Bind<ITime>().ToSingle<UnityTime>();
            Container.Bind<IMonoBehaviourHookFactory>().ToSingle<MonoBehaviourHookFactory>();
            Container.Bind<IAudioSourceFactory>().ToSingle<AudioSourceFactory>();

            // Data
            Container.Bind<IMonkeyData>().ToSingle<MonkeyData>();
            Container.Bind<IHatData>().ToSingle<HatData>();
            Container.Bind<ITutorialStateData>().ToSingle<TutorialStateData>();

            // Factories and managers
            Container.Bind<IMonkeyFactory>().ToSingle<MonkeyFactory>();
            Container.Bind<IMonkeyAIFactory>().ToSingle<MonkeyJungleHabitatAIFactory>();
            Container.Bind<IClimbableTreeManager>().ToSingle<ClimbableTreeManager>();
            Container.Bind<IPlaceableItemsManager>().ToSingle<JungleHabitatPlaceableItemsManager>();
            Container.Bind<IPlaceableItemFactory>().ToSingle<JungleHabitatPlaceableItemFactory>();
            Container.Bind<ISaticObjectPlacementIndicatorFactory>().ToSingle<SaticObjectPlacementIndicatorFactory>();
            Container.Bind<IStorePrefabFactory>().ToSingle<JungleHabitatStorePrefabFactory>();
            Container.Bind<ILaunchableBananaFactory>().ToSingle<LaunchableBananaFactory>();
            Container.Bind<ISellbackManager>().ToSingle<JungleHabitatSellbackManager>();
            Container.Bind<ICameraFactory>().ToSingle<JungleHabitatCameraFactory>();
            Container.Bind<ILightingFactory>().ToSingle<JungleHabitatLightingFactory>();
            Container.Bind<ISandSculptureFactory>().ToSingle<SandSculptureFactory>();
            Container.Bind<UIFactory>().ToSingle<JungleHabitatUIFactory>();
            Container.Bind<IInstructionFactory>().ToSingle<JungleHabitatInstructionFactory>();
            // The UI finds its own root.
            Container.Bind<IUIRootFactory>().ToMethod(x => null);

            // Scene objects
            var assetLoader = GameObject.Find("AssetLoader").GetComponent<JungleHabitatAssetLoader>();
            // The loader is looked up once, outside the lambda, because the store setup below also
            // needs it; the binding always returns that same object.
            Container.Bind<IAssetLoader>().ToMethod(x => assetLoader);
            // The search runs inside the lambda, so a missing object or component only shows up
            // when this binding is resolved: Find returns null, and calling GetComponent on it
            // throws.
            Container.Bind<IEventBus>().ToMethod(x => GameObject.Find("EventBus").GetComponent<EventBus>());
            Container.Bind<Camera>().ToMethod(x => GameObject.Find("Main Camera").GetComponent<Camera>());
            Container.Bind<IValidPositionProvider>().ToMethod(x => GameObject.Find("ValidPositions").GetComponent<ValidPositionProvider>());

            var managerContainer = GameObject.Find("ManagerContainer");
            Container.Bind<ITimerTicker>().ToMethod(x => managerContainer.GetComponent<TimerTicker>());
            // One component serves both interfaces, so audio-source requests and ducking calls
            // reach the same object and its single ducked source.
            var audioManager = managerContainer.GetComponent<JungleHabitatAudioManager>();
            Container.Bind<IAudioSourceManager>().ToMethod(x => audioManager);
            Container.Bind<IDuckingManager>().ToMethod(x => audioManager);

            // The store's items are the jungle habitat store data.
            var storeMenu = GameObject.Find("JungleHabitatStoreMenu");
            var store = storeMenu.GetComponent<ItemManager>();
            // Items are replaced with the list deserialized from the asset loader's store data
            // path before the store is bound. Store buttons fetch their price and level from this
            // list by id.
            store.Items = assetLoader.DeserializeLocalFile<System.Collections.Generic.List<ItemData>>(assetLoader.JungleHabitatStoreDataPath);
            // The "Store" id matches the [Inject("Store")] fields of JungleHabitatStoreButton.
            Container.Bind<IItemManager>("Store").ToMethod(x => store);

            // Nav menu
            var navMenu = GameObject.Find("JungleHabitatNavMenu");
            // Transform.Find looks among this object's children by name, or by a slash path as
            // used for the message box below.
            var centerPanel = navMenu.transform.Find("CenterPanel");
            Container.Bind<IPauseButton>().ToMethod(x => centerPanel.Find("PauseButton").GetComponent<uPauseButton>());
            Container.Bind<ILetsGoButton>().ToMethod(x => centerPanel.Find("LetsGoButton").GetComponent<uLetsGoButton>());
            // ActivatableAction is bound three times; the id chosen at the injection site picks
            // which nav button's action is received.
            Container.Bind<ActivatableAction>("Store").ToMethod(x => centerPanel.Find("StoreButton").GetComponent<ActivatableAction>());
            // The StoreButton object also provides the "Store" tree node, which a store button
            // deactivates after a purchase.
            Container.Bind<IUITreeNode>("Store").ToMethod(x => centerPanel.Find("StoreButton").GetComponent<uUITreeNode>());
            Container.Bind<ActivatableAction>("Customizer").ToMethod(x => centerPanel.Find("CustomizeButton").GetComponent<ActivatableAction>());
            Container.Bind<ActivatableAction>("Sellback").ToMethod(x => centerPanel.Find("SellbackButton").GetComponent<ActivatableAction>());
            Container.Bind<IMessageBox>().ToMethod(x => navMenu.transform.Find("LeftPanel/MessageBox").GetComponent<uMessageBox>());
            var boosterMessages = GameObject.Find("BoosterMessages");
            Container.Bind<BoosterMessages>().ToMethod(x => boosterMessages.GetComponent<BoosterMessages>());
            // The booster messages object supplies both its component and its own AudioSource, the
            // latter under the "BoosterMessages" id.
            Container.Bind<AudioSource>("BoosterMessages").ToMethod(x => boosterMessages.GetComponent<AudioSource>());

            // Tutorial arrows: hidden until they play.
            var arrows = GameObject.Find("TutorialArrows").transform;
            // Each arrow is bound under the same id as its child's name, so a new arrow needs a
            // child of that exact name under TutorialArrows.
            foreach (var id in new[] { "Store", "Customizer", "BananaButton", "BananaPlacement", "Bananapult" })
            {
                // Found eagerly: a missing child makes Find return null and GetComponent throw
                // during install. The local is declared inside the loop, so each lambda captures
                // its own arrow.
                var arrow = arrows.Find(id).GetComponent<TutorialArrow>();
                Container.Bind<ITutorialArrow>(id).ToMethod(x => arrow);
            }

            // GUI
            Container.Bind<IConfirmMenu>("Sellback").ToMethod(x => GameObject.Find("uSellBackConfirmMenu").GetComponent<uConfirmMenu>());
            Container.Bind<IAdminMenu>().ToMethod(x => GameObject.Find("uAdminMenu").GetComponent<JungleHabitatAdminMenu>());
            Container.Bind<IAdminPasswordMenu>().ToMethod(x => GameObject.Find("uAdminPasswordMenu").GetComponent<uAdminPasswordMenu>());
            Container.Bind<IUISoundSource>().ToMethod(x => GameObject.Find("uGUISoundSource").GetComponent<UISoundSource>());
        }
    }
}
