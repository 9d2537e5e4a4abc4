/*
 * Builds the Zenject bindings for the coaster scene. It first installs the shared framework
 * module. It then binds service interfaces to single-instance classes, and binds scene-owned
 * interfaces to components on named scene objects such as the manager container, the nav menu and
 * its center panel, and the booster messages. Some of these objects are found once while the
 * bindings are declared and are captured by the factory lambdas. Others are searched for by name
 * each time their binding is resolved.
 */
using Lanvania.Activities;
using Lanvania.Common;
using Lanvania.Espanol;
using Lanvania.Interface.Media;
using UnityEngine;
using Zenject;

namespace Lanvania.Mercury
{
	public class MazelCoasterModule : MonoInstaller
	{
		/// <summary>
		/// Holds the coroutine manager built by the ICoroutine factory, so every resolution gets
		/// the same instance and only one runner object is created.
		/// </summary>
		private CoroutineManager _coroutineManager;

		public MazelCoasterModule()
		{

		}

		// Do not remove. This is how we wire up the Zenject dependencies.
		public override void InstallBindings()
		{
			// The framework module is installed before the loading check, so while a level is
			// loading the container holds only its bindings and none of the scene bindings below.
			Container.Install<ILFrameworkModule>();
            if (Application.isLoadingLevel) return;

			Container.Bind<Interface.IInstantiator>().ToSingle<Instantiator>();
			// Created lazily on first resolution: a new GameObject named "CoRoutineManager" hosts
			// the CoroutineRunner, and later resolutions return the cached manager.
			Container.Bind<ICoroutine>().ToMethod(context =>
			{
				if (_coroutineManager == null)
				{
					var coroutineManager = new GameObject();
					coroutineManager.name = "CoRoutineManager";
					_coroutineManager = new CoroutineManager(coroutineManager.AddComponent<CoroutineRunner>());
				}
				return _coroutineManager;
			});
			Container.Bind<IColors>().ToSingle<Colors>();
			Container.Bind<ITimer>().ToSingle<Timer>();
			Container.Bind<IPauseableManager>().ToSingle<TimeScalePauseManager>();
			Container.Bind<IRewardGameTimer>().ToSingle<MazelCoasterRewardGameTimer>();

			// Found once here; the lambdas below capture it and fetch their component only when
			// their binding is resolved.
			var managerContainer = GameObject.Find("ManagerContainer");

			Container.Bind<ICameraManager>().ToMethod(context =>
			{
				return managerContainer.GetComponent<MazelCoasterCameraManager>();
			});

			Container.Bind<ITrackManager>().ToMethod(context =>
			{
				return managerContainer.GetComponent<MazelCoasterTrackManager>();
			});

			Container.Bind<ISellbackManager>().ToMethod(context =>
			{
				return managerContainer.GetComponent<MazelCoasterSellbackManager>();
			});

			Container.Bind<ITimerTicker>().ToMethod(context =>
			{
				return managerContainer.GetComponent<TimerTicker>();
			});

			// Fetched eagerly so the same component instance answers both ICharacterManager and
			// ISpinnable.
			var characterManager = managerContainer.GetComponent<MazelCoasterCharacterManager>();

			Container.Bind<ICharacterManager>().ToMethod(context =>
			{
				return characterManager;
			});

			Container.Bind<ISpinnable>().ToMethod(context =>
			{
				return characterManager;
			});

			// Unlike the captured objects, this one is searched for by name at every resolution.
			Container.Bind<IItemManager>("Track").ToMethod(x =>
			{
				return GameObject.Find("MazelCoasterStoreMenu").GetComponent<MazelCoasterTrackItemManager>();
			});

			var navMenu = GameObject.Find("MazelCoasterNavMenu");
			var centerPanel = navMenu.transform.Find("CenterPanel").gameObject;

			var storeButton = centerPanel.transform.Find("StoreButton").gameObject;
			// Ids such as "Store" let several IUITreeNode or INavMenuControl bindings coexist, and
			// each consumer picks one by id. For example, MazelCoasterStoreButton uses
			// [Inject("Store")].
			Container.Bind<IUITreeNode>("Store").ToMethod(x =>
			{
				return storeButton.GetComponent<uUITreeNode>();
			});

			var letsGoButton = centerPanel.transform.Find("LetsGoButton").gameObject;
			Container.Bind<ILetsGoButton>().ToMethod(x =>
			{
				return letsGoButton.GetComponent<uLetsGoButton>();
			});
			Container.Bind<INavMenuControl>("LetsGo").ToMethod(x =>
			{
				return letsGoButton.GetComponent<uNavMenuButton>();
			});

			Container.Bind<IPauseButton>().ToMethod(x =>
			{
				return centerPanel.transform.Find("PauseButton").GetComponent<uPauseButton>();
			});

			var playButton = centerPanel.transform.Find("PlayButton").gameObject;
			Container.Bind<INavMenuControl>("Play").ToMethod(x =>
			{
				return playButton.GetComponent<NavMenuButtonWithSpriteOverride>();
			});

			// Both IPlayTrigger and ICameraTrigger resolve to the nav menu's controller component.
			Container.Bind<IPlayTrigger>().ToMethod(context =>
			{
				return navMenu.GetComponent<MazelCoasterNavMenuController>();
			});

			Container.Bind<ICameraTrigger>().ToMethod(context =>
			{
				return navMenu.GetComponent<MazelCoasterNavMenuController>();
			});

			var messageBox = navMenu.transform.Find("LeftPanel/MessageBox").gameObject;
			Container.Bind<IMessageBox>().ToMethod(x =>
			{
				return messageBox.GetComponent<uMessageBox>();
			});

			var boosterMessages = GameObject.Find("BoosterMessages");
			var boosterMessagesScript = boosterMessages.GetComponent<MazelCoasterBoosterMessages>();
			// One component serves both the base BoosterMessages type and its concrete type, so
			// both injections share its state.
			Container.Bind<BoosterMessages>().ToMethod(context =>
			{
				return boosterMessagesScript;
			});
			Container.Bind<MazelCoasterBoosterMessages>().ToMethod(context =>
			{
				return boosterMessagesScript;
			});
			Container.Bind<UnityEngine.AudioSource>("BoosterMessages").ToMethod(context =>
			{
				return boosterMessages.GetComponent<UnityEngine.AudioSource>();
			});

			Container.Bind<ActivatableAction>("Customizer").ToMethod(x =>
			{
				return centerPanel.transform.Find("CustomizeButton").GetComponent<ActivatableAction>();
			});

			Container.Bind<IAdminMenu>().ToMethod(context =>
			{
				return GameObject.Find("uAdminMenu").GetComponent<uAdminMenu>();
			});

			Container.Bind<IAdminPasswordMenu>().ToMethod(context =>
			{
				return GameObject.Find("uAdminPasswordMenu").GetComponent<uAdminPasswordMenu>();
			});

			Container.Bind<IUISoundSource>().ToMethod(context =>
			{
				return GameObject.Find("uGUISoundSource").GetComponent<UISoundSource>();
			});

			Container.Bind<IUITreeNode>("AdminPasswordMenu").ToMethod(x =>
			{
				return GameObject.Find("uAdminPasswordMenu").GetComponent<uUITreeNode>();
			});

			Container.Bind<IClickThroughDetector>().ToMethod(context =>
			{
				return GameObject.Find("ClickThroughDetector").GetComponent<ClickThroughDetector>();
			});

			// The "PayToRide" id selects the general confirm menu; an IConfirmMenu request without
			// an id gets the sellback confirm menu instead.
			Container.Bind<IConfirmMenu>("PayToRide").ToMethod(context =>
			{
				return GameObject.Find("uConfirmMenu").GetComponent<uConfirmMenu>();
			});

			Container.Bind<IConfirmMenu>().ToMethod(context =>
			{
				return GameObject.Find("uSellBackConfirmMenu").GetComponent<MazelCoasterSellbackConfirmMenu>();
			});

			Container.Bind<IDuckingManager>().ToMethod(context =>
			{
				return managerContainer.GetComponent<MazelCoasterAudioManager>();
			});

			Container.Bind<ITimerFactory>().ToSingle<TimerFactory>();
		}

		/// <summary>
		/// Resolves the global media container and returns its download task without waiting on it.
		/// </summary>
		private Lanvania.Common.Tasks.Task<IMediaSet> SetupGlobalMedia()
		{
			var globalMediaContainer = Container.Resolve<GlobalMediaContainer>();
			return globalMediaContainer.DownloadGlobalMediaAndPrepareStubs();
		}
	}
}
