/*
 * Composes the program's object graph with Frames.InjectionRootBindings, swaps in a
 * RecordingLogger and downloads the global media from a local server. Each test then exercises one
 * screen or sprite. Sprites come from the container's factories and are driven by PlayerLoop
 * frames and by clicks through Program.Perform or presses on IInputManager. Results are checked
 * through their Unity controllers, game object names and world positions. The constructor finishes
 * the global media download before any test reads Global, since every sprite here is built from
 * that media set, and tests add their own rebinds to the container.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Assets.Source.Framework;
using Assets.Source.Framework.Downloads;
using Assets.Plugins.Uniject.Layout;
using Host;
using Lanvania.Activities;
using Lanvania.Activities.Media;
using Lanvania.Activities.Primitives;
using Lanvania.Activities.Sprites;
using Lanvania.Common;
using Lanvania.Framework;
using Lanvania.Framework.ServerCommunication;
using Lanvania.Interface.Enum;
using Lanvania.Interface.Factory;
using Lanvania.Interface.Framework;
using Lanvania.Interface.Manager;
using Lanvania.Interface.Media;
using Lanvania.Interface.Primitives;
using Lanvania.Interface.Sprites;
using Lanvania.Interface.UI;
using Uniject.Impl;
using UnityEngine;
using Xunit;
using Zenject;
using Color = Lanvania.Common.Color;
using static Game.Tests.Frames;

namespace Game.Tests
{
    /// <summary>
    /// The activity's screens and sprites over the global media from the stand-in server, composed as InjectionRoot
    /// binds them, clicked through the host.
    /// </summary>
    public class ScreensTests : IDisposable
    {
        /// <summary>
        /// Troubleshooting text the test sets, and can change mid-test to see the new text logged.
        /// </summary>
        private class FixedInfo : ITroubleshootingInfo
        {
            public string Info { get; set; }
        }

        private readonly StandIn.StandInServer _server;
        /// <summary>
        /// The container every test resolves from; xUnit makes a new instance per test, so one
        /// test's rebinds stay within that test.
        /// </summary>
        private readonly DiContainer _c;
        /// <summary>
        /// Captures log lines so tests can assert on messages such as a missing graphic or the
        /// troubleshooting info.
        /// </summary>
        private readonly RecordingLogger _log = new RecordingLogger();

        public ScreensTests()
        {
            PlayerLoop.Reset();
            // A fresh temp folder per instance, so the privacy test's hosts.json and any
            // downloaded files do not carry over.
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "screens-tests-" + Guid.NewGuid().ToString("N"));
            PlayerPrefs.DeleteAll();
            _server = Frames.Serve(Path.Combine(AppContext.BaseDirectory, "data"));
            // The engine address preference is how the composed graph finds the local server.
            PlayerPrefs.SetString("EngineAddress", _server.Address);
            _c = Compose();
            // Waited on here so Global's media are ready before any test body runs.
            var global = _c.Resolve<GlobalMediaContainer>().DownloadGlobalMediaAndPrepareStubs();
            RunUntil(() => global.IsCompleted);
        }

        public void Dispose()
        {
            _server.Dispose();
        }

        /// <summary>The bindings InjectionRoot makes, the log kept by the test.</summary>
        private DiContainer Compose()
        {
            var c = Frames.InjectionRootBindings();
            // Rebind replaces the logger the bindings made with the one this test reads.
            c.Rebind<ILogger>().ToInstance(_log);
            // Clears the media servers the session data holds before any media is requested.
            c.Resolve<ISessionData>().MediaServerInfo.Reset();
            return c;
        }

        private IMediaSet Global
        {
            // Read through the container each time; tests rely on it yielding the container whose
            // media the constructor downloaded.
            get { return _c.Resolve<GlobalMediaContainer>().MediaSet; }
        }

        [Fact]
        public void ButtonsFromTheFactoryShowTheirDepressedGraphicWhilePressedAndRaisePressed()
        {
            // Normal, rollover and depressed graphics by name; the button is placed before its
            // media arrive.
            var button = _c.Resolve<IButtonFactory>().Create(Global, "NavBar_Pause", "NavBar_Pause_Rollover", "NavBar_Pause_Depressed");
            button.Location = new Point(100, 200);
            RunUntil(() => button.IsDownloaded);
            // Width comes from the downloaded graphic, so it is only checked after IsDownloaded.
            Assert.Equal(1, button.Width);
            var pressed = 0;
            button.Pressed += (s, e) => pressed++;
            // The depressed graphic's game object: the PressBegan handler checks it is active
            // during the press, and after the click it is inactive again.
            var depressed = ((UnitySpriteController)button.ButtonDepressed.SpriteController).gameObject;
            button.PressBegan += (s, e) => Assert.True(depressed.activeInHierarchy);
            Program.Perform("click NavBar_Pause");
            Assert.Equal(1, pressed);
            Assert.False(depressed.activeInHierarchy);
            button.Highlight();
            // Highlight activates the child named after the rollover graphic.
            Assert.True(((UnitySpriteController)button.SpriteController).transform.Cast<Transform>()
                .Single(t => t.name == "NavBar_Pause_Rollover").gameObject.activeInHierarchy);
            // A name missing from the media set still yields a graphic that counts as downloaded
            // at once, with the miss logged.
            var missing = _c.Resolve<IGraphicFactory>().Create(Global, "NoSuchGraphic");
            Assert.True(missing.IsDownloaded);
            Assert.Contains(_log.Lines, l => l.Contains("No graphic 'NoSuchGraphic'"));
        }

        [Fact]
        public void GreenBoosterBitsTurnPurpleByChanceAndAreCollectedByAPress()
        {
            var factory = _c.Resolve<IBoosterBitFactory>();
            // Probability 1 turns every green bit purple; -1 below leaves every one green.
            factory.SetPurpleProbability(1);
            var purple = factory.Create(Lanvania.Interface.Enum.BoosterBitColor.GREEN);
            Assert.Equal(Lanvania.Interface.Enum.BoosterBitColor.PURPLE, purple.CollectionColor);
            factory.SetPurpleProbability(-1);
            Assert.Equal(Lanvania.Interface.Enum.BoosterBitColor.GREEN, factory.Create(Lanvania.Interface.Enum.BoosterBitColor.GREEN).CollectionColor);
            var orange = factory.CreateOrangeBoosterBit(5);
            orange.Sprite.Location = new Point(300, 300);
            // PrepForDisplay is retried every frame until the sprite has a size, that is, until
            // its media arrived.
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
            // After Appear and EnableCollection, a press and release at (300.5, 300.5) falls on
            // the sprite placed at (300, 300); Collected carries value 5 and orange, and the bit
            // hides.
            input.PressBegan(new Point(300.5, 300.5));
            input.PressEnded(new Point(300.5, 300.5));
            Assert.Equal(5, collected.Value);
            Assert.Equal(Lanvania.Interface.Enum.BoosterBitColor.ORANGE, collected.Color);
            Assert.False(orange.Sprite.Visible);
        }
    
        [Theory]
        [InlineData("", "Privacy policy")]
        [InlineData("/gone", "The privacy policy is currently unavailable")]
        public void ThePrivacyOverlayShowsThePolicyFetchedElseTheFallback(string prefix, string shown)
        {
            // As the host does: the privacy policy's host points at this machine (under a prefix that serves nothing).
            File.WriteAllText(Path.Combine(Application.persistentDataPath, "hosts.json"), "{ \"content.example\": \"" + _server.Address + prefix + "\" }");
            // With prefix "" the hosts map sends content.example to the server root and the policy
            // arrives; with "/gone" nothing is served and the fallback text shows.
            var privacy = _c.Resolve<PrivacyScreen>();
            privacy.ShowWindow();
            var mask = GameObject.Find("Privacy Policy Window Mask");
            Assert.True(mask.activeInHierarchy);
            // The text starts as "Loading..." and changes once the fetch succeeds or fails.
            RunUntil(() => mask.GetComponentsInChildren<UnityTextController>().Single().Text != "Loading...");
            Assert.StartsWith(shown, mask.GetComponentsInChildren<UnityTextController>().Single().Text);
            // The exit button is clicked only after its graphic downloads.
            RunUntil(() => privacy.ExitButton.IsDownloaded);
            Program.Perform("click Privacy Policy Window Mask/Privacy Policy Window/PauseScreen_exit_icon");
            Assert.False(mask.activeInHierarchy);
        }

        [Fact]
        public void TheTroubleshootingOverlaySendsItsTextToTheLogOnceAndOnEveryCaughtException()
        {
            var info = new FixedInfo { Info = "<b>Server:</b> 127.0.0.1" };
            _c.Rebind<ITroubleshootingInfo>().ToInstance(info);
            var screen = _c.Resolve<TroubleshootingScreen>();
            screen.ShowWindow();
            RunUntil(() => screen.SendButton.IsDownloaded);
            // The window's game object name, needed for the host's click path to the send button.
            var window = ((UnitySpriteController)screen.SendButton.ParentSprite.SpriteController).name;
            // Two clicks but one log line, as Assert.Single demands below.
            Program.Perform("click " + window + "/PauseScreen_send");
            Program.Perform("click " + window + "/PauseScreen_send");
            Assert.Single(_log.Lines, l => l == "Error \n\n****** Troubleshooting info ******\nServer: 127.0.0.1");
            // After sending, a child sprite of the send button other than the button itself
            // carries a tint.
            Assert.NotNull(((UnitySpriteController)screen.SendButton.SpriteController).GetComponentsInChildren<UnitySpriteController>().First(g => g != (object)screen.SendButton.SpriteController).Tint);
            info.Info = "later";
            // An exception thrown inside StateManager.Execute is caught and logs the
            // troubleshooting info again, now read as "later".
            _c.Resolve<StateManager>().Execute(() => { throw new InvalidOperationException(); });
            Assert.Contains("Error \n\n****** Troubleshooting info ******\nlater", _log.Lines);
        }
    
        /// <summary>
        /// A straight segment with midpoints a third and two thirds along; Line(0, 0, 100, 0, g)
        /// gives midpoints (33.3, 0) and (66.7, 0).
        /// </summary>
        private static PathInfo Line(double x1, double y1, double x2, double y2, int group)
        {
            return new PathInfo
            {
                StartPoint = new Point(x1, y1), EndPoint = new Point(x2, y2), Group = group,
                MidPoint1 = new Point(x1 + (x2 - x1) / 3, y1 + (y2 - y1) / 3), MidPoint2 = new Point(x1 + (x2 - x1) * 2 / 3, y1 + (y2 - y1) * 2 / 3)
            };
        }

        [Fact]
        public void TheTutorialPointerPlaysItsSequencesAlongThePathAndHoldsWhilePaused()
        {
            // A 10 by 10 parent at (50, 50); the pointer positions checked below are path points
            // shifted by that offset.
            var parent = _c.Resolve<IRectangleFactory>().Create(new Lanvania.Common.Rect(50, 50, 10, 10));
            var pointer = _c.Resolve<IGraphicFactory>().CreatePointer(Global, "NavBar_Pause", parent);
            // The first segment is group -1 and the other two share group 1; the test plays them
            // as two sequences.
            pointer.SetPathSequence(Line(0, 0, 100, 0, -1), Line(100, 0, 100, 100, 1), Line(100, 100, 200, 100, 1));
            var controller = (UnityPointerController)pointer.SpriteController;
            var first = pointer.PlayFirstSequence();
            Assert.False(first.IsComplete);
            RunUntil(() => first.IsComplete);
            // The first sequence ends at (100, 0), which plus the parent's (50, 50) gives (150,
            // 50).
            Assert.Equal(new Point(150, 50), controller.Position);
            Assert.True(pointer.IsNextPathConnected);
            var next = pointer.PlayNextSequence();
            // 0.3 s into the second sequence the game pauses; half a second of frames must then
            // leave the position unchanged.
            PlayerLoop.Run(0.3f);
            var pauseManager = _c.Resolve<PauseManager>();
            pauseManager.Pause();
            var held = controller.Position;
            PlayerLoop.Run(0.5f);
            Assert.Equal(held, controller.Position);
            Assert.False(next.IsComplete);
            pauseManager.Resume();
            RunUntil(() => next.IsComplete);
            // The group-1 path ends at (200, 100), which plus (50, 50) gives (250, 150).
            Assert.Equal(new Point(250, 150), controller.Position);
            Assert.True(pointer.AllSequencesPlayed);
            Assert.Equal(new Point(200, 100), pointer.LastPathRan.Last().EndPoint);
            // (150, 100) lies on the last segment, so the distance is 0 to one decimal place.
            Assert.Equal(0, pointer.GetDistanceToClosestPoint(new Point(150, 100)), 1);
        }

        [Fact]
        public void TheKeyboardHandsOnItsPressedAndTypedKeys()
        {
            var keyboard = _c.Resolve<IKeyboardFactory>().Create(Global, "NavBar_Background", "NavBar_Pause", "NavBar_Pause_Rollover", "NavBar_Pause_Depressed",
                                                                   "NavBar_Listen", null, null);
            var keys = new List<string>();
            keyboard.KeyPressed += keys.Add;
            // Waits for the Space key's game object as well as the downloads, since the clicks
            // below address keys by path.
            RunUntil(() => keyboard.IsDownloaded && GameObject.Find("NavBar_Background/Space") != null);
            PlayerLoop.Run(0.5f);
            Program.Perform("click NavBar_Background/Q");
            Program.Perform("click NavBar_Background/Space");
            // The Space key hands on " "; a key typed through the host's "key" command reaches the
            // same event.
            Program.Perform("key M");
            Assert.Equal(new[] { "Q", " ", "M" }, keys);
        }

        [Theory]
        [InlineData("", false)]
        [InlineData("school1", true)]
        public void TheLevelBarShowsTheStudentsLevelAndBoosterBitsInCloudModeOnly(string siteCode, bool shown)
        {
            // An empty site code means no LevelBar object; "school1" makes one.
            PlayerPrefs.SetString("CloudSiteCode", siteCode);
            // Cloud detection and local student data are bound here so the site code preference
            // decides what is shown.
            _c.Rebind<ICloudDetector>().ToSingle<CloudDetector>();
            _c.Rebind<IStudentDataProvider>().ToSingle<LocalStudentDataProvider>();
            _c.Rebind<IStudentData>().ToSingle<StudentData>();
            _c.Resolve<ILevelBarFactory>().Create();
            var bar = GameObject.Find("LevelBar");
            Assert.Equal(shown, bar != null);
            // 7 booster bits and 30 XP, then the texts of all game objects are searched.
            _c.Resolve<IStudentData>().OverwriteBoosterBitsAndXP(7, 30);
            var texts = PlayerLoop.AllGameObjects().SelectMany(g => g.GetComponents<UnityTextController>()).Select(t => t.Text).ToList();
            Assert.Contains("30 XP", texts);
            Assert.Contains("7", texts);
        }
    
        /// <summary>The nav bar as InjectionRoot sets it up, or as the container builds it, its media downloaded.</summary>
        private NavBar SetUpNavBar(bool injected = false)
        {
            // The standard button list, bound because the container-built NavBar takes it as a
            // constructor argument.
            _c.Rebind<List<NavBarButton>>().ToInstance(NavBar.StandardNavBarButtons);
            // When injected is true the container builds the bar; otherwise it is built by hand
            // from the same factories, with true as the last argument.
            if (injected) _c.Rebind<NavBar>().ToSingle<NavBar>();
            else _c.Rebind<NavBar>().ToInstance(new NavBar(_c.Resolve<GraphicFactory>(), _c.Resolve<ButtonFactory>(), _c.Resolve<GlobalMediaContainer>(), NavBar.StandardNavBarButtons, true));
            var navBar = _c.Resolve<NavBar>();
            // INavBar resolves to the same NavBar instance.
            _c.Rebind<INavBar>().ToLookup<NavBar>();
            RunUntil(() => navBar.GetSpritesUsed().All(d => d.IsDownloaded));
            return navBar;
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void TheNavBarSlidesInAndOutAndHandsOnItsButtonsPresses(bool injected)
        {
            var navBar = SetUpNavBar(injected);
            var pressed = new List<string>();
            navBar.PauseButtonPressed += (s, e) => pressed.Add("Pause");
            navBar.ListenButtonPressed += (s, e) => pressed.Add("Listen");
            // IsShowing is null until the bar is first shown or hidden; below it is false while
            // minimized to its tab and true while open.
            Assert.Null(navBar.IsShowing);
            // An audio play instruction slides the bar in; after 0.7 s it rests at (606, 525).
            navBar.HandlePlayInstruction(new AudioSequence());
            PlayerLoop.Run(0.7f);
            Assert.Equal(new Point(606, 525), navBar.Location);
            Program.Perform("click NavBar_Background/NavBar_Pause");
            Program.Perform("click NavBar_Background/NavBar_Listen");
            // Minimizing slides the bar to (770, 525) and disables Listen.
            navBar.LegacyHide(true);
            PlayerLoop.Run(0.6f);
            Assert.Equal(new Point(770, 525), navBar.Location);
            Assert.False(navBar.IsButtonEnabled(NavBarButton.Listen));
            // This Pause press, made while minimized, still counts.
            Program.Perform("click NavBar_Background/NavBar_Pause");
            // Asked to show minimized, a minimized bar stays on its tab.
            navBar.LegacyShow(true);
            Assert.Equal(false, navBar.IsShowing);
            navBar.DisableButton(NavBarButton.Listen);
            // Listen is disabled, so this press adds nothing to the list.
            Program.Perform("click NavBar_Background/NavBar_Listen");
            // A press on the tab opens the bar again.
            Program.Perform("click NavBar_Background");
            PlayerLoop.Run(0.7f);
            Assert.Equal(true, navBar.IsShowing);
            Assert.Equal(new Point(606, 525), navBar.Location);
            navBar.LegacyHide(true);
            PlayerLoop.Run(0.6f);
            // Hidden from the tab, it slides from the tab, not from the shown place.
            navBar.LegacyHide();
            PlayerLoop.Step();
            // Starting from the minimized place, one frame later X lies between the tab's 696 and
            // 770.
            Assert.InRange(navBar.Location.X, 696, 770);
            PlayerLoop.Run(0.6f);
            Assert.Equal(new Point(696, 525), navBar.Location);
            // Pause while open, Listen while open, Pause while minimized; the disabled Listen
            // press is not recorded.
            Assert.Equal(new[] { "Pause", "Listen", "Pause" }, pressed);
            navBar.Resize(1.5);
            // Resizing by 1.5 moves Y from 525 to 487.5.
            Assert.Equal(487.5, navBar.Location.Y);
        }

        [Fact]
        public void ThePauseButtonOpensThePauseScreenWhichPausesUntilContinue()
        {
            SetUpNavBar();
            _c.Rebind<ITroubleshootingInfo>().ToInstance(new FixedInfo { Info = "fine" });
            _c.Rebind<IPauseScreen>().ToSingle<PauseScreen>();
            var pauseScreen = _c.Resolve<IPauseScreen>();
            var events = new List<string>();
            pauseScreen.ContinuePressed += (s, e) => events.Add("Continue");
            pauseScreen.ExitPressed += (s, e) => events.Add("Exit");
            var pauseManager = _c.Resolve<PauseManager>();
            RunUntil(() => GameObject.Find("NavBar_Background/NavBar_Pause") != null);
            // Pressing the bar's pause button pauses the game and opens PauseScreen.
            Program.Perform("click NavBar_Background/NavBar_Pause");
            Assert.True(pauseManager.IsPaused);
            // Clicks wait until every image under PauseScreen has a size.
            RunUntil(() => GameObject.Find("PauseScreen").GetComponentsInChildren<UnityImageController>().All(g => g.Width > 0));
            Program.Perform("click PauseScreen/PauseScreen_troubleshooting");
            Assert.Contains(PlayerLoop.AllGameObjects().SelectMany(g => g.GetComponents<UnityTextController>()), t => t.Text == "fine");
            // Exit raises ExitPressed but leaves the screen and the pause in place; only Continue
            // resumes and removes PauseScreen, giving the order Exit, Continue.
            Program.Perform("click PauseScreen/PauseScreen_exit_icon");
            Program.Perform("click PauseScreen/PauseScreen_continue");
            Assert.False(pauseManager.IsPaused);
            Assert.Null(GameObject.Find("PauseScreen"));
            Assert.Equal(new[] { "Exit", "Continue" }, events);
        }

        [Fact]
        public void ProgressDotsShowEachQuestionsStatusCentredOnTheirParent()
        {
            var navBar = SetUpNavBar();
            // Five dots, which after Initialize give a width of 25.
            var dots = _c.Resolve<IProgressDotsFactory>().Create(5, 4);
            RunUntil(() => dots.IsDownloaded);
            dots.Initialize();
            Assert.Equal(25, dots.Width);
            // Three dots shown; index 9 is beyond them and changes nothing, leaving only dot 1
            // Correct.
            dots.NumDots = 3;
            dots.SetStatus(ProgressDotStatus.Correct, 1);
            dots.SetStatus(ProgressDotStatus.Incorrect, 9);
            var shown = PlayerLoop.AllGameObjects().Where(g => g.name.StartsWith("ProgressDot_") && g.activeInHierarchy)
                                  .Select(g => g.name + "@" + g.transform.position.x).ToList();
            // Sorting by the length of the x text, then the text, orders these whole numbers
            // numerically, so "7" comes before "12"; the dots sit 5 apart.
            Assert.Equal(new[] { "ProgressDot_Neutral@7", "ProgressDot_Correct@12", "ProgressDot_Neutral@17" }, shown.OrderBy(n => n.Split('@')[1].Length).ThenBy(n => n.Split('@')[1]));
            Assert.Equal(ProgressDotStatus.Correct, dots.GetStatus(1));
            // 13 is more than the 5 created, so the count stays 3.
            dots.NumDots = 13;
            Assert.Equal(3, dots.NumDots);
            // Attached to the pause button's sprite, the dots' Location becomes (-12, 0).
            Assert.True(dots.AttachToNavBar(navBar.GetButtonSprite(NavBarButton.Pause)));
            Assert.Equal(new Point(-12, 0), dots.Location);
        }
    
        private class FixedProgress : IProgress
        {
            public double Progress { get; set; }
        }

        [Fact]
        public void TheLoadingOverlayAndPreferenceScreensCoverTheActivityWhileShown()
        {
            // Progress 0.25 is what the overlay shows as "25%".
            _c.Rebind<IProgress>().ToInstance(new FixedProgress { Progress = 0.25 });
            _c.Rebind<ILoadingScreen>().ToSingle<LoadingScreen>();
            _c.Rebind<IPreferenceScreen>().ToSingle<PreferenceScreen>();
            var under = _c.Resolve<IRectangleFactory>().Create(new Lanvania.Common.Rect(0, 0, 100, 100));
            under.Enable();
            var presses = 0;
            under.Pressed += (s, e) => presses++;
            var input = _c.Resolve<IInputManager>();
            var loading = _c.Resolve<ILoadingScreen>();
            // While the loading screen shows, the press at (10, 10) does not reach the rectangle
            // below; after Hide the same press does, so presses ends at 1.
            loading.Show();
            input.PressBegan(new Point(10, 10));
            input.PressEnded(new Point(10, 10));
            loading.Hide();
            input.PressBegan(new Point(10, 10));
            input.PressEnded(new Point(10, 10));
            Assert.Equal(1, presses);
            var overlay = _c.Resolve<OverlayScreen>();
            overlay.Show();
            // One frame lets the overlay's text update before it is searched.
            PlayerLoop.Step();
            Func<string, bool> shows = text => PlayerLoop.AllGameObjects().SelectMany(g => g.GetComponents<UnityTextController>())
                                                        .Any(t => t.gameObject.activeInHierarchy && t.Text.Contains(text));
            Assert.True(shows("25%"));
            overlay.Hide();
            var preferences = _c.Resolve<IPreferenceScreen>();
            preferences.Show();
            // The preference screen lists preferences as "name: value", including the engine
            // address set in the constructor.
            Assert.True(shows("EngineAddress: " + _server.Address));
            RunUntil(() => GameObject.Find("PreferenceScreen/PauseScreen_exit_icon").GetComponentInChildren<UnityImageController>().Width > 0);
            Program.Perform("click PreferenceScreen/PauseScreen_exit_icon");
            Assert.False(preferences.IsShowing);
        }
    
        [Fact]
        public void AnimationsWaitForTheirMediaAndStartWhenTheGameResumes()
        {
            var animation = _c.Resolve<IAnimationFactory>().Create(Global, "Stub_Animation");
            var controller = (UnityAnimationController)animation.SpriteController;
            // Playing is attempted only after the media arrived.
            RunUntil(() => ((IDownloadable)animation).IsDownloaded);
            var pauseManager = _c.Resolve<PauseManager>();
            // Played while paused, the animation stays still; Resume starts it at once, without a
            // frame, and it later stops by itself.
            pauseManager.Pause();
            animation.Play();
            PlayerLoop.Step();
            Assert.False(controller.IsPlaying);
            pauseManager.Resume();
            Assert.True(controller.IsPlaying);
            RunUntil(() => !controller.IsPlaying);
            animation.Dispose();
            pauseManager.Pause();
        }
    
        [Fact]
        public void CountersShowTheirDigitsAndClocksCountTheActivitysSeconds()
        {
            var graphics = _c.Resolve<IGraphicFactory>();
            // 42 padded to four digits gives 0, 0, 4, 2 at x 100, 116, 132 and 148, each digit 16
            // further right.
            graphics.CreateGraphicalCounter(Global, "Digit", new Point(100, 10), 42, minimumNumberOfDigits: 4);
            var digits = PlayerLoop.AllGameObjects().Where(g => g.name.StartsWith("Digit")).Select(g => g.name + "@" + g.transform.position.x);
            Assert.Equal(new[] { "Digit0@100", "Digit0@116", "Digit4@132", "Digit2@148" }, digits);
            graphics.CreateGraphicalClock(Global);
            // 61.05 s of frames and one more step, so the clock reads one minute one second.
            PlayerLoop.Run(61.05f);
            PlayerLoop.Step();
            // Substring(6) drops the "Clock_" prefix; sorted by x, the names join into
            // "01Colon01".
            var clock = PlayerLoop.AllGameObjects().Where(g => g.name.StartsWith("Clock_")).OrderBy(g => g.transform.position.x).Select(g => g.name.Substring(6));
            Assert.Equal("01Colon01", string.Concat(clock));
        }
    
        [Fact]
        public void SpriteAssetManagersBuildTheKindOfSpriteAskedForAndWaitForItsMedia()
        {
            // The int 0 goes only to AudioManager's timesThrough constructor argument.
            _c.BindValue<int>().To(0).WhenConstructorArgument<AudioManager>("timesThrough");
            _c.Rebind<IAudioManager>().ToSingle<AudioManager>();
            var managers = _c.Resolve<IAssetManagerFactory>();
            var graphics = managers.CreateSpriteManager<IGraphic>(Global);
            // Adding a sprite puts the state manager into waiting until its media downloads.
            graphics.Add("background", "NavBar_Background");
            var state = _c.Resolve<StateManager>();
            Assert.True(state.IsWaiting);
            RunUntil(() => !state.IsWaiting);
            Assert.True(graphics["background"].IsDownloaded);
            // TryAdd returns false for a key already present.
            Assert.False(graphics.TryAdd("background", "NavBar_Pause"));
            var texts = managers.CreateSpriteManager<IText>(Global);
            texts.Add("title", "Hello", null, null, false);
            Assert.Equal("Hello", texts["title"].GetText());
            // Button sprites are not a kind this manager builds, so Add throws.
            Assert.Throws<Lanvania.Common.Error.UnsupportedSpriteTypeException>(() => managers.CreateSpriteManager<IButtonSprite>(Global).Add("b", "NavBar_Pause"));
        }
    
        [Fact]
        public void MicVisualizersLayTheirBarsOutFromTheGivenGraphic()
        {
            var meter = _c.Resolve<IGraphicFactory>().Create(Global, "NavBar_Listen");
            // Three bars from the dot graphic, each 10 further in x and 2 further in y than the
            // one before.
            var visualizer = _c.Resolve<IMicVisualizerFactory>().Create(meter, Global, "ProgressDot_Neutral", numberOfGraphics: 3, xOffset: 10, yOffset: 2);
            visualizer.Location = new Point(100, 100);
            // The meter becomes a child of the visualizer.
            Assert.Same(visualizer, meter.ParentSprite);
            var bars = PlayerLoop.AllGameObjects().Where(g => g.name == "ProgressDot_Neutral" && g.transform.parent != null).Select(g => g.transform.position).ToList();
            // With the visualizer at (100, 100), bar i sits at (100 + 10i, 100 + 2i) for i from 1
            // to 3.
            Assert.Equal(new[] { new Vector3(110, 102, 0), new Vector3(120, 104, 0), new Vector3(130, 106, 0) }, bars);
        }
    }
}
