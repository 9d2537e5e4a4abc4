using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Assets.Source.Framework;
using Assets.Source.Framework.Downloads;
using Host;
using Lanvania.Activities;
using Lanvania.Activities.Media;
using Lanvania.Activities.Primitives;
using Lanvania.Activities.Sprites;
using Lanvania.Common;
using Lanvania.Framework;
using Lanvania.Framework.ServerCommunication;
using Lanvania.Interface.Factory;
using Lanvania.Interface.Framework;
using Lanvania.Interface.Manager;
using Lanvania.Interface.Media;
using Lanvania.Interface.Sprites;
using Uniject.Impl;
using UnityEngine;
using Xunit;
using Zenject;
using Color = Lanvania.Common.Color;

namespace Game.Tests
{
    /// <summary>
    /// The activity's screens and sprites over the global media from the stand-in server, composed as InjectionRoot
    /// binds them, clicked through the host.
    /// </summary>
    public class ScreensTests : IDisposable
    {
        private readonly StandIn.StandInServer _server;
        private readonly DiContainer _c;
        private readonly RecordingLogger _log = new RecordingLogger();

        public ScreensTests()
        {
            PlayerLoop.Reset();
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "screens-tests-" + Guid.NewGuid().ToString("N"));
            PlayerPrefs.DeleteAll();
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            var port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            _server = new StandIn.StandInServer(port, Path.Combine(AppContext.BaseDirectory, "data"));
            _server.Start();
            PlayerPrefs.SetString("EngineAddress", _server.Address);
            _c = Compose();
            var global = _c.Resolve<GlobalMediaContainer>().DownloadGlobalMediaAndPrepareStubs();
            RunUntil(() => global.IsCompleted);
        }

        public void Dispose()
        {
            _server.Dispose();
        }

        /// <summary>The bindings InjectionRoot makes for media and for the activity's sprites and managers.</summary>
        private DiContainer Compose()
        {
            var c = new DiContainer();
            c.Install<UnityModule>();
            c.Bind<ILogger>().ToInstance(_log);
            c.Bind<IAnalytics>().ToSingle<AnalyticsProxy>();
            c.Bind<INetworkEvents>().ToInstance<NetworkEventsAggregate>(new NetworkEventsAggregate());
            c.Bind<IMediaServerLocator>().ToSingle<MediaServerLocatorTaskAdapter>();
            c.Bind<ISessionData>().ToTransient<StaticSessionData>();
            c.Bind<IMLFileFactory>().ToTransient<IMLFileFactory>();
            c.Bind<IImlFileList>().ToSingle<IMLFileList>();
            c.Bind<IMediaPathResolver>().ToTransient<MediaPathResolver>();
            c.Bind<IMLFileReader>().ToInstance(new IMLFileReader(IMLFile.AudioCompressionType, IMLFile.VideoCompressionType, IMLFile.AssetBundleCompressionType));
            c.Bind<IMediaCacher>().ToSingle<MediaCacher>();
            c.Bind<IMediaServerChooser>().ToSingle<MediaServerChooser>();
            c.Bind<IMediaElementLoaderFactory>().ToSingle<MediaElementLoaderFactory>();
            c.Bind<MediaElementLoaderFactory>().ToSingle<MediaElementLoaderFactory>();
            c.Bind<IMediaSetFactory>().ToSingle<MediaSetFactory>();
            c.Bind<GlobalMediaContainer>().ToSingle<GlobalMediaContainer>();
            c.Bind<IStub>().ToSingle<Stub>();
            c.Install<ActivityComponentModule>();
            c.Bind<ILayoutManager>().ToSingle<LayoutManager>();
            c.Bind<IBlinkManager>().ToSingle<BlinkManager>();
            c.Bind<BlinkManager>().ToSingle<BlinkManager>();
            c.Bind<FlashManager>().ToSingle<FlashManager>();
            c.Bind<IPauseManager>().ToSingle<PauseManager>();
            c.Bind<PauseManager>().ToSingle<PauseManager>();
            c.Bind<StateManager>().ToSingle<StateManager>();
            c.Bind<IStateManager>().ToSingle<StateManager>();
            c.Bind<IInputManager>().ToSingle<InputManager>();
            c.Bind<IBoosterBitFactory>().ToSingle<BoosterBitFactory>();
            c.Resolve<ISessionData>().MediaServerInfo.Reset();
            return c;
        }

        private static void RunUntil(Func<bool> done)
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            while (!done() && clock.Elapsed.TotalSeconds < 20)
            {
                PlayerLoop.Step();
                System.Threading.Thread.Sleep(5);
            }
            Assert.True(done());
        }

        private IMediaSet Global
        {
            get { return _c.Resolve<GlobalMediaContainer>().MediaSet; }
        }

        [Fact]
        public void ButtonsFromTheFactoryShowTheirDepressedGraphicWhilePressedAndRaisePressed()
        {
            var button = _c.Resolve<IButtonFactory>().Create(Global, "NavBar_Pause", "NavBar_Pause_Rollover", "NavBar_Pause_Depressed");
            button.Location = new Point(100, 200);
            RunUntil(() => button.IsDownloaded);
            Assert.Equal(1, button.Width);
            var pressed = 0;
            button.Pressed += (s, e) => pressed++;
            var depressed = ((UnitySpriteController)button.ButtonDepressed.SpriteController).gameObject;
            button.PressBegan += (s, e) => Assert.True(depressed.activeInHierarchy);
            Program.Perform("click NavBar_Pause");
            Assert.Equal(1, pressed);
            Assert.False(depressed.activeInHierarchy);
            button.Highlight();
            Assert.True(((UnitySpriteController)button.SpriteController).transform.Cast<Transform>()
                .Single(t => t.name == "NavBar_Pause_Rollover").gameObject.activeInHierarchy);
            var missing = _c.Resolve<IGraphicFactory>().Create(Global, "NoSuchGraphic");
            Assert.True(missing.IsDownloaded);
            Assert.Contains(_log.Lines, l => l.Contains("No graphic 'NoSuchGraphic'"));
        }

        [Fact]
        public void GreenBoosterBitsTurnPurpleByChanceAndAreCollectedByAPress()
        {
            var factory = _c.Resolve<IBoosterBitFactory>();
            factory.SetPurpleProbability(1);
            var purple = factory.Create(Lanvania.Interface.Enum.BoosterBitColor.GREEN);
            Assert.Equal(Lanvania.Interface.Enum.BoosterBitColor.PURPLE, purple.CollectionColor);
            factory.SetPurpleProbability(-1);
            Assert.Equal(Lanvania.Interface.Enum.BoosterBitColor.GREEN, factory.Create(Lanvania.Interface.Enum.BoosterBitColor.GREEN).CollectionColor);
            var orange = factory.CreateOrangeBoosterBit(5);
            orange.Sprite.Location = new Point(300, 300);
            RunUntil(() =>
            {
                orange.PrepForDisplay();
                return orange.Sprite.Width > 0;
            });
            orange.Appear();
            orange.EnableCollection();
            BoosterBitCollectedEventArgs collected = null;
            orange.Collected += (s, e) => collected = e;
            var input = _c.Resolve<IInputManager>();
            input.PressBegan(new Point(300.5, 300.5));
            input.PressEnded(new Point(300.5, 300.5));
            Assert.Equal(5, collected.Value);
            Assert.Equal(Lanvania.Interface.Enum.BoosterBitColor.ORANGE, collected.Color);
            Assert.False(orange.Sprite.Visible);
        }
    }
}
