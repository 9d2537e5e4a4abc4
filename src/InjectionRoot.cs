/*
 * Registers the application's services in a Zenject container and then starts the app in stages.
 * InstallBindings loads a prefab and runs SetupBindings, which binds logging, cloud, media,
 * preference and authentication services. Some of them are resolved at once to seed preferences,
 * the device identifier and the student's languages. Start then chains tasks in order: read
 * settings, download global media, add nav bar and automation bindings, look up the activity's
 * media, then build the activity and pick and start an orchestrator. Bindings made later rely on
 * ones made earlier, so the call order matters. _authenticationInfo and _activity carry state from
 * the binding and finalizing steps into StartApplication.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Assets.Plugins;
using Lanvania.Activities;
using Lanvania.Activities.Framework;
using Lanvania.Activities.Media;
using Lanvania.Activities.PopupWindow;
using Lanvania.Activities.Sprites;
using Lanvania.Activities.Startup;
using Lanvania.Automation;
using Lanvania.Automation.Interface;
using Lanvania.Common;
using Lanvania.Common.Extensions;
using Lanvania.Common.Tasks;
using Lanvania.Framework;
using Lanvania.Framework.ServerCommunication;
using Lanvania.Interface;
using Lanvania.Interface.Factory;
using Lanvania.Interface.Framework;
using Lanvania.Interface.Manager;
using Lanvania.Interface.Media;
using Lanvania.Interface.Primitives;
using Lanvania.Interface.Sprites;
using Lanvania.Interface.UI;
using Uniject;
using Uniject.Impl;
using Zenject;
using Assets.Source;
using Assets.Source.Framework;
using Assets.Source.Framework.Factories;
using Assets.Source.Framework.Tweens;
using Assets.Source.Framework.ServerCommunication;
using Assets.Source.Framework.Downloads;
using Assets.Plugins.Uniject.Cloud;
using Assets.Plugins.Uniject.Layout;
using Assets.Plugins.Uniject.Implementation;

public class InjectionRoot : MonoInstaller
{
	/// <summary>
	/// Prefab loaded in InstallBindings and used as the template for the transient
	/// IStreamedSceneDisposer binding, so it must be loaded before SetupBindings runs.
	/// </summary>
	private GameObject _streamedSceneDisposer;
	/// <summary>
	/// Resolved near the end of SetupBindings and read again in StartApplication to decide which
	/// orchestrator runs.
	/// </summary>
	private IAuthenticationInfo _authenticationInfo;
    /// <summary>
    /// Created by FinalizeActivity, bound there, and rebound in StartApplication; null until the
    /// activity stage has completed.
    /// </summary>
    private Activity _activity;

    public override void InstallBindings()
    {
        // Must come before SetupBindings, because the IStreamedSceneDisposer binding in it reads
        // this field.
        _streamedSceneDisposer = Resources.Load<GameObject>("Prefabs/StreamedSceneDisposer");
        SetupBindings();
    }

    public void Start()
    {
        // Each stage runs only when the one before it ran to completion. If reading settings, the
        // media download, the nav bar, the activity lookup or the activity's start faults, the
        // later stages do not run, LogFault reports the fault and the problem notifier shows it.
        LogFault(ReadSettings(), "Reading settings")
            .ContinueWith(_ => LogFault(LogFault(SetupGlobalMedia(), "Global media download").ContinueWith(globalMediaTask =>		// Need to finish setting up bindings and reading settings file first since media setup needs dependencies from both tasks
            {
                // Runs only after settings and global media have completed, since the nav bar and
                // level bar are built from the GlobalMediaContainer.
                SetupNavBar();
                var activityTask = SetupTheActivity();
                LogFault(activityTask.ContinueWith(__ =>
                {
                    FinalizeActivity();	// needs to happen after SetupNavBar and  SetupTheActivity so things are registered to respond to user input
                    StartApplication();
                }, TaskContinuationOptions.OnlyOnRanToCompletion), "Starting the activity");
            }, TaskContinuationOptions.OnlyOnRanToCompletion), "Setting up the nav bar and the activity"),
             TaskContinuationOptions.OnlyOnRanToCompletion);
    }

    /// <summary>
    /// Attaches a fault-only continuation that logs the stage name with the first inner exception
    /// and hands both to the problem notifier. It then returns the same task unchanged, so calls
    /// can be nested inside ContinueWith chains; a cancelled task is not reported.
    /// </summary>
    private T LogFault<T>(T task, string stage) where T : Task
    {
        task.ContinueWith(t =>
        {
            Container.Resolve<ILogger>().ErrorFormat("{0} failed: {1}", stage, t.Exception.InnerException);
            Container.Resolve<IProblemNotifier>().Notify(stage, t.Exception.InnerException);
        }, TaskContinuationOptions.OnlyOnFaulted);
        return task;
    }

    public void SetupBindings()
    {
        System.GC.Collect();

        Container.Bind<IClientNetworkInfo>().ToSingle<StaticClientNetworkInfo>();

        Debug.Log("Setting up bindings");
        // Classes we construct manually, or with constructors that are not suitable for automatic injection
        Container.Install<ClassesToSelfModule>();

        // Dependencies
        Container.Install<LoggingModule>();
        Container.Install<UnityModule>();

        // Interface Dependencies
        Container.Bind<ICameras>().ToSingle<ILECameras>();

        Container.Bind<IAnalytics>().ToSingle<Assets.Source.Framework.AnalyticsProxy>();
        Container.Bind<ApplicationGeneralEvents>().ToSingle();

        Container.Bind<IOAuthTokenInfo>().ToSingle<OAuthTokenInfo>();
        Container.Bind<EngineAuthenticationInfo>().ToSingle();

        Container.Bind<IAutomationDetector>().ToSingle<AutomationDetector>();

        Container.Bind<IProblemNotifier>().ToSingle<EndUserProblemNotifier>();
        Container.Bind<NetworkProblemNotifier>().ToTransient();

		Container.Bind<NetworkLoadingProgress>().ToTransient();
		// Created by hand so the same aggregate can be bound as INetworkEvents now and have
		// consumers added at the end of SetupBindings.
		var consumers = new NetworkEventsAggregate();
		Container.Bind<INetworkEvents>().ToInstance<NetworkEventsAggregate>(consumers);
		// Resolved once here even though the binding is transient, so that a single instance
		// serves both as an aggregate consumer and as the IProgress given to OverlayScreen.
		NetworkLoadingProgress networkLoadingProgress = Container.Resolve<NetworkLoadingProgress>();

        // Binds ICloudDetector among others; the authentication switcher below and the immediate
        // resolve of IAuthenticationInfo later in this method depend on it.
        SetupCloudDependencies();

        Container.Install<ActivityComponentModule>();

        Container.Bind<ISessionData>().ToTransient<StaticSessionData>();
        Container.Bind<ISessionTimes>().ToSingle<SessionTimes>();
        Container.Bind<ITeacherSessionData>().ToTransient<StaticTeacherSessionData>();
        Container.Bind<IHeartbeat>().ToSingle<Heartbeat>();

        // Built once on first resolve, receiving the cloud detector together with both the engine
        // and the OAuth authentication sources.
        Container.Bind<IAuthenticationInfo>().ToSingleMethod(ctx => new EngineOrCloudAuthenticationInfoSwitcher(
                                                               Container.Resolve<ICloudDetector>(),
                                                               Container.Resolve<EngineAuthenticationInfo>(),
                                                               Container.Resolve<IOAuthTokenInfo>()
                                                           ));
        Container.Bind<IPreviousActivityData>().ToTransient<StaticPreviousActivityData>();
        Container.Bind<ILayoutManager>().ToSingle<LayoutManager>();
        Container.Bind<IProtectedKeysManager>().ToSingle<ProtectedKeysManager>();
        // The interface and the class are both bound with ToSingle of the same type, which in
        // Zenject's single scope gives one shared instance; the same pattern is used for several
        // managers below.
        Container.Bind<ProtectedKeysManager>().ToSingle<ProtectedKeysManager>();

        Container.Bind<IProductFeatureInfo>().ToSingle<ProductConfigurator>();
        Container.Bind<ProductConfigurator>().ToSingle<ProductConfigurator>();

		Container.Bind<ILoadingScreen>().ToSingle<LoadingScreen>();

		// Only OverlayScreen receives the network loading progress as its IProgress; other
		// IProgress consumers are not served by this binding.
		Container.Bind<IProgress>().ToInstance<NetworkLoadingProgress>(networkLoadingProgress).WhenInjectedInto(typeof(OverlayScreen));
		Container.Bind<OverlayScreen>().ToSingle();

        Container.Bind<AuthenticationManager>().ToTransient<AuthenticationManager>();
        Container.Bind<IActivityLoader>().ToSingle<ActivityLoader>();

        Container.Bind<IPopupWindowManager>().ToSingle<PopupWindowManager>();
        Container.Bind<PopupWindowManager>().ToSingle<PopupWindowManager>();

        Container.Bind<IBlinkManager>().ToSingle<BlinkManager>();
        Container.Bind<BlinkManager>().ToSingle<BlinkManager>();
        Container.Bind<FlashManager>().ToSingle<FlashManager>();

        Container.Bind<IPauseManager>().ToSingle<PauseManager>();
        Container.Bind<PauseManager>().ToSingle<PauseManager>();

        Container.Bind<StateManager>().ToSingle<StateManager>();
        // StateManager is reachable under three contracts, all sharing one instance.
        Container.Bind<ICanWait>().ToSingle<StateManager>();
        Container.Bind<IStateManager>().ToSingle<StateManager>();

        Container.Bind<ILogTransformer>().ToSingle<StateInjectingLogTransformer>();

        Container.Bind<IInputManager>().ToSingle<InputManager>();
        Container.Bind<IRewardManager>().ToSingle<RewardManager>();

        Container.Bind<IBoosterBitFactory>().ToSingle<BoosterBitFactory>();

        Container.Bind<IRewardScreen>().ToSingle<RewardScreen>();

        Container.Bind<IStudentData>().ToSingle<StudentData>();
        Container.Bind<StudentData>().ToSingle<StudentData>();

        // Each resolve instantiates a fresh copy of the loaded prefab and returns its
        // StreamedSceneDisposer component.
        Container.Bind<IStreamedSceneDisposer>().ToTransientPrefab<StreamedSceneDisposer>(_streamedSceneDisposer);

        Container.Bind<IFactory>().ToSingle<Factory>();
        Container.Bind<Factory>().ToSingle<Factory>();

		Container.Bind<IDynamicDataProvider>().ToTransient<DynamicDataProvider>();

        Container.Bind<IMLFileFactory>().ToTransient<IMLFileFactory>();

        Container.Bind<CommonFileReader>().ToTransient<CommonFileReader>();

        Container.Bind<IImlFileList>().ToSingle<IMLFileList>();

        Container.Bind<MediaPathResolver>().ToTransient<MediaPathResolver>();
        Container.Bind<IMediaPathResolver>().ToTransient<MediaPathResolver>();

        Container.Bind<MediaLocator>().ToSingle<MediaLocator>();
        Container.Bind<IMediaLocator>().ToSingle<MediaLocator>();

        // One reader instance, configured with the audio, video and asset bundle compression types
        // from IMLFile.
        Container.Bind<IMLFileReader>().ToInstance(new IMLFileReader(IMLFile.AudioCompressionType, IMLFile.VideoCompressionType, IMLFile.AssetBundleCompressionType));

        Container.Bind<DownloadHash>().ToSingle<DownloadHash>();

        Container.Bind<IDownloadMediaView>().ToSingle<DownloadMediaView>();

        Container.Bind<IFileDownloaderFactory>().ToSingle<TcpFileDownloaderFactory>();
        Container.Bind<MediaDownloadVerifier>().ToTransient<MediaDownloadVerifier>();
        Container.Bind<IMediaCacher>().ToSingle<MediaCacher>();
        // Resolved eagerly, so MediaPathResolver and the file and directory services must already
        // be bound; LocalMediaDirectory is read once, at bind time.
        Container.Bind<IReaderFactory>().ToInstance(new SharpCompressReaderFactory(Container.Resolve<MediaPathResolver>().LocalMediaDirectory, Container.Resolve<Lanvania.Common.IFile>(), Container.Resolve<Lanvania.Common.IDirectory>()));
        Container.Bind<IMediaUnarchiver>().ToSingle<MediaUnarchiver>();

        Container.Bind<ICacheListProvider>().ToSingle<CacheListProvider>();

        Container.Bind<IMediaServerChooser>().ToSingle<MediaServerChooser>();

        Container.Bind<MediaElementLoaderDependencies>().ToTransient<MediaElementLoaderDependencies>();

        Container.Bind<IMediaElementLoaderFactory>().ToSingle<MediaElementLoaderFactory>();
        Container.Bind<MediaElementLoaderFactory>().ToSingle<MediaElementLoaderFactory>();

        Container.Bind<IActivitySpecificDataBuilder>().ToSingle<ActivitySpecificDataBuilder>();

        Container.Bind<MediaSetFactory>().ToSingle<MediaSetFactory>();

        Container.Bind<GlobalMediaContainer>().ToSingle<GlobalMediaContainer>();
        Container.Bind<IStub>().ToSingle<Stub>();
        Container.Bind<Stub>().ToSingle<Stub>();

        Container.Bind<IRecordingsUploader>().ToSingle<RecordingsUploader>();

        // Rebinding interfaces
        Container.Rebind<IPreGameAction>().ToTransient<DeviceDownloadMediaAction>();
        
        // ClientDebugInfo is also exposed as ITroubleshootingInfo, sharing the single instance.
        Container.Bind<ClientDebugInfo>().ToSingle();
        Container.Bind<ITroubleshootingInfo>().ToSingle<ClientDebugInfo>();

        IPreferences preferences = Container.Resolve<IPreferences>();
        // ForceHttps overwrites the stored setting on every launch; this write goes to the raw
        // store before the logging wrappers are added.
        if (Container.Resolve<IApplication>().ForceHttps)
        {
            preferences.SetBoolean("EnableHttps", true);
        }

        // The identifier is generated only when none is stored, then persisted, so later launches
        // reuse it.
        string deviceIdentifier = preferences.GetString("DeviceIdentifier");
        if (String.IsNullOrEmpty(deviceIdentifier))
        {
            try
            {
                deviceIdentifier = SystemInfo.deviceUniqueIdentifier;
                // Unity may return an empty value or a placeholder; "na" and "n/a" are matched
                // case-insensitively through ToLower, and any of these falls back to a new GUID.
                if (String.IsNullOrEmpty(deviceIdentifier) || deviceIdentifier.ToLower() == "na" || deviceIdentifier.ToLower() == "n/a")
                {
                    deviceIdentifier = System.Guid.NewGuid().ToString();
                }
            }
            catch
            {
                // If reading the device identifier throws, a random GUID is used instead.
                deviceIdentifier = System.Guid.NewGuid().ToString();

            }
            preferences.SetString("DeviceIdentifier", deviceIdentifier);
        }

        // Wraps the store in two decorators and rebinds IPreferences, so every later resolve gets
        // the chain, while the writes made above went straight to the inner store unlogged.
        preferences = new PreferencesWithDebugAutoReset(preferences, Container.Resolve<IDateTime>());
        preferences = new PreferenceChangeLogger(preferences, Container.Resolve<ILogger>());
        Container.Rebind<IPreferences>().ToInstance(preferences);


        // IUrlHandler is bound three times, registering three handlers under one contract that
        // Zenject can inject together as a list.
        Container.Bind<IUrlHandler>().ToTransient<ActivityLaunchingUrlParser>();
		Container.Bind<ISingleSignOnDetails>().ToTransient<SingleSignOnDetails>();
        Container.Bind<IUrlHandler>().ToTransient<SingleSignOnURLParser>();
        Container.Bind<IUrlHandler>().ToTransient<TokenLoginURLParser>();

        IMicrophone originalMicrophone = null;

        Container.Bind<IDeviceUtilities>().ToTransient<WindowsDeviceUtilities>();
        Container.Bind<INetworkServer>().ToTransient<NoopNetworkServer>();
        // The microphone is resolved from its existing binding and then rebound as that fixed
        // instance, so every later resolve returns this same object.
        originalMicrophone = Container.Resolve<IMicrophone>();
        // A shared, initially empty list that all consumers of List<IUrlUpdateNotifier> receive.
        Container.Bind<List<IUrlUpdateNotifier>>().ToInstance(new List<IUrlUpdateNotifier>());
        Container.Rebind<IMicrophone>().ToInstance(originalMicrophone);

        _authenticationInfo = Container.Resolve<IAuthenticationInfo>();
        // Without a logged-in student, the menu-mode L1 stored in preferences is restored; L1 is
        // left unchanged when the key is absent or the text does not parse to a Language.
        if (!_authenticationInfo.IsStudentLoggedIn)
        {
            if (preferences.HasKey("MenuModeStudentL1"))
            {
                string stringL1 = preferences.GetString("MenuModeStudentL1");
                Language l1;
                if (stringL1.ToEnum(out l1))
                {
                    Static.Student.L1 = l1;
                }
            }

            // L2 always comes from the product configuration in this branch.
            Static.Student.L2 = Container.Resolve<ProductConfigurator>().L2;
        }

        // Consumers are added only now, after the notifier and progress objects exist; until then
        // network events have no listeners.
        consumers.Consumers.Add(Container.Resolve<NetworkProblemNotifier>());
        consumers.Consumers.Add(networkLoadingProgress);

        // needs to happen after everything else is injected
        Container.Resolve<LoggingModule.Finisher>().Finish();

        // Reporter
        Container.Bind<IMeasurementReporter>().ToSingle<MeasurementReporter>();
    }

    /// <summary>
    /// Builds the settings processor by hand with a null first argument and returns its task; Start
    /// waits on this before downloading global media.
    /// </summary>
    private Task ReadSettings()
    {
        var settingsProcessor = new SettingsProcessor(null,
                                                      Container.Resolve<IPreferences>(),
                                                      Container.Resolve<ISessionData>(),
                                                      Container.Resolve<IDynamicDataProvider>(),
                                                      Container.Resolve<IMediaPathResolver>(),
                                                      Container.Resolve<ILogger>(),
                                                      Container.Resolve<IFile>(),
                                                      Container.Resolve<IApplication>(),
                                                      Container.Resolve<IProductFeatureInfo>());
        return settingsProcessor.GetAndProcessSettingsBundle();
    }

    /// <summary>
    /// Start does not use the task's media set result; the GlobalMediaContainer singleton keeps the
    /// media for the nav bar, level bar and TimeOutManager.
    /// </summary>
    private Task<IMediaSet> SetupGlobalMedia()
    {
        GlobalMediaContainer globalMediaContainer = Container.Resolve<GlobalMediaContainer>();
        return globalMediaContainer.DownloadGlobalMediaAndPrepareStubs();
    }

    private void SetupNavBar()
    {
        // Built manually with the standard buttons and a true flag, then bound as an instance;
        // INavBar is a lookup, so it yields this same object.
        Container.Bind<NavBar>().ToInstance(new NavBar(
            Container.Resolve<GraphicFactory>(),
            Container.Resolve<ButtonFactory>(),
            Container.Resolve<GlobalMediaContainer>(),
            NavBar.StandardNavBarButtons,
            true
        ));
        Container.Bind<INavBar>().ToLookup<NavBar>();

        Container.Bind<IProgressDots>().ToSingle<ProgressDots>();
        Container.Bind<ProgressDots>().ToSingle<ProgressDots>();

        Container.Bind<IUtilBar>().ToSingle<UtilBar>();
        Container.Bind<UtilBar>().ToSingle<UtilBar>();

        Container.Bind<LevelBar>().ToInstance(new LevelBar(
            Container.Resolve<CloudDetector>(),
            Container.Resolve<GlobalMediaContainer>(),
            Container.Resolve<GraphicFactory>(),
            Container.Resolve<RectangleFactory>(),
            Container.Resolve<TextFactory>(),
            Container.Resolve<StudentData>()
        ));
        // ILevelBar looks up the LevelBar binding, so both return the instance built above.
        Container.Bind<ILevelBar>().ToLookup<LevelBar>();

        Container.Bind<IPauseScreen>().ToSingle<PauseScreen>();
        Container.Bind<PauseScreen>().ToSingle<PauseScreen>();

        Container.Bind<IPreferenceScreen>().ToSingle<PreferenceScreen>();
        Container.Bind<PreferenceScreen>().ToSingle<PreferenceScreen>();

        // In automation runs, the activity loader, input and keyboard bindings are replaced, and
        // the interrupter is chosen by IsFastMode when it is first resolved.
        if (Container.Resolve<IAutomationDetector>().IsAutomation)
        {
            Container.Bind<IAutomationInterrupter>().ToSingleMethod<IAutomationInterrupter>(ctx =>
            {
                if (Container.Resolve<IAutomationDetector>().IsFastMode)
                {
                    return Container.Resolve<AutoInterrupter>();
                }
                return Container.Resolve<NoopInterrupter>();
            });
            Container.Bind<IAutomationControl>().ToSingle<AutomationControl>();
            Container.Bind<IAutomation>().ToSingle<Automation>();
            Container.Rebind<IActivityLoader>().ToSingle<AutomationActivityLoader>();

            // The current input is resolved before the rebind so the wrapper receives the previous
            // implementation instead of resolving itself.
            IInput originalInput = Container.Resolve<IInput>();
            Container.Rebind<IInput>().ToInstance(new AutomationInput(originalInput, Container.Resolve<ILogger>()));
            Container.Rebind<IKeyboard>().ToSingle<AutomationKeyboard>();
        }
    }

    /// <summary>
    /// The returned task completes when the media lookup succeeds. If the lookup faults (the
    /// fault is logged) or is cancelled, it faults, so FinalizeActivity and StartApplication are
    /// never reached.
    /// </summary>
    private Task SetupTheActivity()
    {
        var mediaSetFactory = Container.Resolve<IMediaSetFactory>();

        var tcs = new TaskCompletionSource<object>();
        // The first continuation has no options, so it runs even when the lookup faults; reading
        // Result then throws and faults that continuation, which triggers the second one to fault
        // tcs. On success the media set is bound and tcs completes.
        LogFault(mediaSetFactory.LookupMedia(Static.Persistent.NextActivity, Static.Persistent.DataSet, true), "Finding the activity's media").ContinueWith(task =>
        {
            Container.Bind<IMediaSet>().ToInstance(task.Result);
            tcs.SetResult(null);
        }).ContinueWith(task => tcs.SetException(task.Exception.InnerException), TaskContinuationOptions.OnlyOnFaulted);

        return tcs.Task;
    }

    private void FinalizeActivity()
    {
        // TimesThrough is supplied as an int only to AudioManager's constructor parameter named
        // timesThrough.
        Container.BindValue<int>().To(Static.Persistent.TimesThrough).WhenConstructorArgument<AudioManager>("timesThrough");
        Container.Bind<AudioManager>().ToSingle<AudioManager>();
        Container.Bind<IAudioManager>().ToSingle<AudioManager>();

		// Resolving here creates the single PreferenceScreen now instead of on first use.
		Container.Resolve<IPreferenceScreen>();

		Container.Bind<ISingleSignOnLoginDetails>().ToTransient<StaticSingleSignOn>();

        // TimeOutManager is given the global media set, while other consumers of IMediaSet get the
        // activity's set bound in SetupTheActivity.
        Container.Bind<IMediaSet>().ToMethod(x => Container.Resolve<GlobalMediaContainer>().MediaSet).WhenInjectedInto<ITimeOutManager>();
        Container.Bind<ITimeOutManager>().ToSingle<TimeOutManager>();

        ActivityFactory activityFactory = Container.Resolve<ActivityFactory>();
        // The activity type and its data come from the persistent NextActivity and DataSet values
        // that the media lookup also used.
        _activity = activityFactory.Create(Static.Persistent.NextActivity, Static.Persistent.DataSet);
        
        Container.Bind<IActivity>().ToInstance(_activity);
        Container.Bind<Activity>().ToInstance(_activity);
        // The recording manager comes from the created activity, so it can be bound only after
        // Create has returned.
        Container.Bind<IRecordingManager>().ToInstance(_activity.RecordingManager);
    }

    private void StartApplication()
    {
        // Re-registers the instance created in FinalizeActivity.
        Container.Rebind<Activity>().ToInstance(_activity);

		ActivityOrchestrator orchestrator;
        // The sequenced orchestrator runs when the next activity is "Initial", a student is logged
        // in, or this is a test. The SimCli variant applies only under automation with an
        // activity-specific "auto-testtype" equal to SimCli's name; every other case gets the menu
        // orchestrator.
        if (Static.Persistent.NextActivity == "Initial" || _authenticationInfo.IsStudentLoggedIn || Container.Resolve<IAutomationDetector>().IsTest)
        {
            if (Container.Resolve<IAutomationDetector>().IsAutomation && Static.Persistent.ActivitySpecific.ContainsKey("auto-testtype") && Static.Persistent.ActivitySpecific["auto-testtype"] == TestTypes.SimCli.ToString())
            {
                orchestrator = Container.Resolve<SimCliSequencedOrchestrator>();
            }
            else
            {
                orchestrator = Container.Resolve<SequencedOrchestrator>();
            }
        }
        else
        {
            orchestrator = Container.Resolve<MenuOrchestrator>();
        }

        // The engine proxy is initialized only when cloud mode is off.
        if (!Container.Resolve<ICloudDetector>().UseCloud)
        {
            IEngineProxy engineProxy = Container.Resolve<IEngineProxy>();
            engineProxy.StartInitialization();
        }

        // The orchestrator is bound before UrlDelegator is resolved, so it is available for
        // injection into the delegator.
        Container.Bind<ActivityOrchestrator>().ToInstance(orchestrator);
		UrlDelegator delegator = Container.Resolve<UrlDelegator>();
		delegator.Start();

        // Caps rendering at 30 frames per second once the application has started.
        Application.targetFrameRate = 30;
    }

    /// <summary>
    /// Mixes two timings. The media server locator is chosen once, while binding, from UseCloud.
    /// The server communication, login and student data bindings defer the cloud-or-engine decision
    /// until they are resolved.
    /// </summary>
    private void SetupCloudDependencies()
    {

        // Transient, so every resolve creates a new detector, including those made inside the
        // switchers and method bindings.
        Container.Bind<ICloudDetector>().ToTransient<CloudDetector>();
        Container.Bind<CloudUrlProvider>().ToSingle();
        Container.Bind<ICloudUrlProvider>().ToSingle<CloudUrlProvider>();
        Container.Bind<ISupportedActivitiesProvider>().ToSingle<SupportedActivitiesProvider>();
        Container.Bind<ICloudClientIdProvider>().ToTransient<CloudClientIdProvider>();
        Container.Bind<LocalStudentDataProvider>().ToTransient<LocalStudentDataProvider>();

        Container.Bind<ICloudSiteCodeProvider>().ToSingle<PreferencesCloudSiteCodeProvider>();
        Container.Bind<ISettingsProcessor>().ToTransient<SettingsProcessor>();

        Container.Bind<IDemoAuthorization>().ToSingle<DemoAuthorization>();
        // A method binding runs on every resolve, so the provider follows the current cloud mode
        // and login state. Cloud data is used only when both are true; otherwise local data is
        // used.
        Container.Bind<IStudentDataProvider>().ToMethod(ctx =>
            Container.Resolve<ICloudDetector>().UseCloud && Container.Resolve<IAuthenticationInfo>().IsStudentLoggedIn ?
            (IStudentDataProvider) Container.Resolve<CloudStudentDataProvider>() :
            (IStudentDataProvider) Container.Resolve<LocalStudentDataProvider>());
        Container.Bind<ISequenceDataProvider>().ToSingle<SequenceDataProvider>();
        Container.Bind<ICompletedActivityDataBuilder>().ToTransient<CompletedActivityDataBuilder>();

        Container.Bind<CloudCommunication>().ToSingle<CloudCommunication>();
        Container.Bind<IRewardInterceptor>().ToSingle<RewardInterceptor>();

        Container.Bind<UnityRestClientFactory>().ToTransient<UnityRestClientFactory>();


        // These three bindings form a chain. Listed consumers get the OAuth factory, which wraps
        // the token-refreshing factory, which wraps the JSON-wrapping factory; each layer gets the
        // next through WhenInjectedInto.
        Container.Bind<IRestClientFactory>().ToTransient<JsonWrappingRestClientFactory>().WhenInjectedInto(typeof(TokenRefreshingRestClientFactory));
        Container.Bind<IRestClientFactory>().ToTransient<TokenRefreshingRestClientFactory>().WhenInjectedInto(typeof(OAuthAuthenticatedRestClientFactory));
        Container.Bind<IRestClientFactory>().ToTransient<OAuthAuthenticatedRestClientFactory>().WhenInjectedInto(typeof(CloudCommunication),
                                                                                                             typeof(CloudLogin),
                                                                                                             typeof(CloudStudentDataProvider),
                                                                                                             typeof(Heartbeat));
        // The privacy policy is a plain text file, fetched without the cloud's token or JSON headers.
        Container.Bind<IRestClientFactory>().ToTransient<UnityRestClientFactory>().WhenInjectedInto(typeof(PrivacyScreen));
        Container.Bind<EngineCommunicationAdapter>().ToSingle<EngineCommunicationAdapter>();
        

        // Built once on first resolve, receiving the cloud detector with both the engine adapter
        // and cloud communication.
        Container.Bind<IServerCommunication>().ToSingleMethod(ctx => new EngineOrCloudCommunicationSwitcher(Container.Resolve<ICloudDetector>(),
                                                                                                      Container.Resolve<EngineCommunicationAdapter>(),
                                                                                                      Container.Resolve<CloudCommunication>()));

        // Evaluated once while binding, so a later change to cloud mode does not swap the media
        // server locator.
        if (Container.Resolve<ICloudDetector>().UseCloud)
        {
            Container.Bind<IMediaServerLocator>().ToSingle<AutoDiscoverMediaServerLocator>();
        }
        else
        {
            Container.Bind<IMediaServerLocator>().ToSingle<MediaServerLocatorTaskAdapter>();
        }

        // Built once on first resolve from the engine and cloud login implementations, preferences
        // and the site code provider.
        Container.Bind<IServerLogin>().ToSingleMethod(ctx => new EngineOrCloudDetector(Container.Resolve<EngineLoginAdapter>(), 
                                                                             Container.Resolve<CloudLogin>(),
                                                                             Container.Resolve<IPreferences>(),
                                                                             Container.Resolve<ICloudSiteCodeProvider>()));
										
		
    }

    #region MonoBehaviour Methods

    public void OnApplicationQuit()
    {
        // Writes pending PlayerPrefs changes to disk when the application quits.
        PlayerPrefs.Save();
    }

    #endregion
}
