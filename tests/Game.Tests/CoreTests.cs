/*
 * Tests for the core framework, each run against a fresh player loop: log upload and its on-disk
 * carry-over between runs, the task chain that orders startup stages, the preference wrappers,
 * hooked behaviours, mouse and screen-space mapping, and the right-click scene switcher. Several
 * of these go through a container composed from the same modules the game installs, so bindings
 * are resolved the way the running game resolves them. State that outlives a test, such as the
 * static upload queue, stored preferences and a static creation flag, is cleared or set at the
 * start of the test that reads it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Lanvania.Common.Tasks;
using Lanvania.Framework;
using Lanvania.Framework.ServerCommunication;
using Lanvania.Interface.Framework;
using Lanvania.Mercury;
using Lanvania.Mercury.Utility;
using StandIn;
using Uniject.Impl;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Lanvania.Interface.Enum;
using Xunit;
using Zenject;

namespace Game.Tests
{
    public class CoreTests
    {
        public CoreTests()
        {
            // xUnit builds a new instance for every test, so this gives each test an empty scene
            // and a clock starting from zero.
            PlayerLoop.Reset();
        }

        /// <summary>
        /// A clock whose time the test sets by hand, used to move past the debug-logging time limit
        /// without waiting.
        /// </summary>
        private class Clock : IDateTime
        {
            public DateTime Now { get; set; }
        }

        /// <summary>
        /// An authentication source that always reports a logged-in student with a fixed user name,
        /// which ends up in uploaded entries.
        /// </summary>
        private class LoggedIn : IAuthenticationInfo
        {
            public bool IsStudentLoggedIn { get { return true; } }
            public string LoggedInUser { get { return "ana"; } }
        }

        /// <summary>The logging part of InjectionRoot's bindings, with the engine at the given address.</summary>
        private static DiContainer ComposeLogging(string engineAddress)
        {
            // Nothing is resolved here except preferences, so each caller gets a new container and
            // resolves the logger graph itself.
            var container = new DiContainer();
            container.Install<LoggingModule>();
            container.Install<UnityModule>();
            container.Bind<IAuthenticationInfo>().ToInstance(new LoggedIn());
            container.Bind<ILogTransformer>().ToSingle<StateInjectingLogTransformer>();
            // Written before any logger is resolved, so the upload logger's first send goes to
            // this address.
            container.Resolve<IPreferences>().SetString("EngineAddress", engineAddress);
            return container;
        }

        [Fact]
        public void UploadLoggerSendsEntriesToTheEngineKeepsThemAfterAFailedSendAndSavesThemForTheNextRun()
        {
            // A new temporary folder per run keeps the saved queue file and the server's output
            // apart from other runs.
            var data = Directory.CreateTempSubdirectory().FullName;
            Application.persistentDataPath = Path.Combine(data, "player");
            // The upload queue is static, so entries left by an earlier test would change the
            // counts checked below.
            UploadLogger.ClearUploadQueue();
            var server = Frames.Serve(data);
            var container = ComposeLogging(server.Address);
            var logger = container.Resolve<ILogger>();
            // Logged before the finisher runs, so it never reaches the queue; the assertion on the
            // sent text checks this.
            logger.Warning("before the finish");
            container.Resolve<LoggingModule.Finisher>().Finish();
            // Below the upload threshold, so only "disk full" is queued and the count is 1, not 2.
            logger.Debug("below the threshold");
            logger.Warning("disk full");
            Assert.Equal(1, UploadLogger.UploadQueueCount);

            // One frame lets the upload logger send the queue to the served address, which writes
            // it to logs.jsonl.
            PlayerLoop.Step();
            Assert.Equal(0, UploadLogger.UploadQueueCount);
            var sent = File.ReadAllText(Path.Combine(data, "logs.jsonl"));
            // The state-injecting transformer puts a state tag before the message text.
            Assert.Contains("[Initial 0] disk full", sent);
            Assert.Contains("\"Username\":\"ana\"", sent);
            Assert.DoesNotContain("before the finish", sent);

            // With the server gone the next send fails; the entry stays queued and a retry wait
            // start time is stored in preferences.
            server.Dispose();
            logger.Error("engine gone");
            PlayerLoop.Step();
            Assert.Equal(1, UploadLogger.UploadQueueCount);
            Assert.NotEqual("", container.Resolve<IPreferences>().GetString("LogUploadRetryWaitStart"));

            // Destroying the logger's object writes the pending queue to Log.xml and empties the
            // in-memory queue.
            UnityEngine.Object.DestroyImmediate(((UnityGameObject)container.Resolve<UploadLogger>().GameObject).Obj);
            Assert.Equal(0, UploadLogger.UploadQueueCount);
            Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "Log.xml")));
            // A new upload logger reads the saved entry back into the queue and deletes the file,
            // so an entry is carried into the next run only once.
            ComposeLogging(server.Address).Resolve<UploadLogger>();
            Assert.Equal(1, UploadLogger.UploadQueueCount);
            Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "Log.xml")));
        }

        [Fact]
        public void StartupChainRunsStagesInOrderOnTheCompletingThreadAndStopsAtAFault()
        {
            // The shape of InjectionRoot.Start: each stage runs only when the one before ran to completion.
            var stages = new List<string>();
            var media = new TaskCompletionSource<string>();
            var settings = Task.FromResult(true);
            int completingThread = 0;
            // The outer continuation returns the inner task, so chain.Result is the media stage
            // itself; neither stage runs until media completes.
            var chain = settings.ContinueWith(_ => media.Task.ContinueWith(m =>
            {
                stages.Add("media " + m.Result);
                completingThread = Environment.CurrentManagedThreadId;
            }, TaskContinuationOptions.OnlyOnRanToCompletion), TaskContinuationOptions.OnlyOnRanToCompletion);
            Assert.Empty(stages);
            // The inner continuation runs on whichever thread completes the source, here the
            // worker, and it has already run when Join returns.
            var worker = new Thread(() => media.SetResult("ready"));
            worker.Start();
            worker.Join();
            Assert.Equal(new[] { "media ready" }, stages);
            Assert.Equal(worker.ManagedThreadId, completingThread);
            Assert.True(chain.Result.IsCompleted);

            var failed = new TaskCompletionSource<int>();
            // On a fault an OnlyOnRanToCompletion continuation is cancelled and never runs, while
            // a plain continuation still runs and sees the exception.
            var skipped = failed.Task.ContinueWith(t => stages.Add("skipped"), TaskContinuationOptions.OnlyOnRanToCompletion);
            var seen = failed.Task.ContinueWith(t => t.Exception.InnerException.Message);
            failed.SetException(new InvalidOperationException("lookup failed"));
            Assert.True(skipped.IsCanceled);
            Assert.Equal("lookup failed", seen.Result);
            // A source completes only once; a second completion throws instead of replacing the
            // fault.
            Assert.Throws<InvalidOperationException>(() => failed.SetResult(1));
            Assert.Single(stages);
        }

        [Fact]
        public void PreferenceWrappersLogChangesAndSwitchDebugLoggingOffAfterADay()
        {
            var container = new DiContainer();
            container.Install<UnityModule>();
            var raw = container.Resolve<IPreferences>();
            // Both keys are cleared so earlier runs' stored values don't change what is logged or
            // when the reset happens.
            raw.DeleteKey("DebugLogging");
            raw.DeleteKey("DebugLoggingSetTime");
            raw.SetString("EngineAddress", "127.0.0.1:1");
            var clock = new Clock { Now = new DateTime(2026, 1, 1, 8, 0, 0) };
            Debug.Lines.Clear();
            // The auto-reset wrapper sits inside the change logger, so changes are logged before
            // they reach the auto-reset layer.
            IPreferences prefs = new PreferencesWithDebugAutoReset(raw, clock);
            prefs = new PreferenceChangeLogger(prefs, new UnityLogger());

            // Same value as stored, so nothing is logged; the two lines come from the address
            // change and the DebugLogging switch.
            prefs.SetString("EngineAddress", "127.0.0.1:1");
            prefs.SetString("EngineAddress", "127.0.0.1:2");
            prefs.SetBoolean("DebugLogging", true);
            Assert.Equal(2, Debug.Lines.Count);
            Assert.Contains("EngineAddress changed from '127.0.0.1:1' to '127.0.0.1:2'", Debug.Lines[0]);

            // 23 hours after it was switched on, debug logging is still on; at 25 hours it reads
            // false and the false is also written to the raw preferences.
            clock.Now = clock.Now.AddHours(23);
            Assert.True(prefs.GetBoolean("DebugLogging"));
            clock.Now = clock.Now.AddHours(2);
            Assert.False(prefs.GetBoolean("DebugLogging"));
            Assert.False(raw.GetBoolean("DebugLogging"));
        }

        [Fact]
        public void HookedEventButtonAnswersAClickAndOutOfBoundsObjectsAreDestroyed()
        {
            var hooks = new MonoBehaviourHookFactory();
            var clicks = 0;
            var button = new GameObject("StoreButton");
            // The hook factory attaches each plain handler to its game object, so engine events
            // reach the handler.
            hooks.Create(new EventButton(() => clicks++), button);
            var banana = new GameObject("Banana");
            hooks.Create(new DestroyIfOutOfBounds(banana), banana);
            // Host.Program.Perform drives input by command, as a user click on the named object.
            Host.Program.Perform("click StoreButton");
            Assert.Equal(1, clicks);
            Assert.True(banana != null);

            // Moved below the bounds the hook checks; a short wait lets it notice and destroy the
            // object, and the button is left alone.
            banana.transform.position = new Vector3(0, -2.5f, 0);
            Host.Program.Perform("wait 0.03");
            // Unity's overloaded == makes a destroyed object compare equal to null.
            Assert.True(banana == null);
            Assert.True(button != null);
        }

        [Fact]
        public void MousePointsAtTheHabitatAndScreenPositionsMapToThe800By600Space()
        {
            var container = new DiContainer();
            container.Install<UnityModule>();
            var utilities = container.Resolve<Utilities>();
            new GameObject("EventSystem").AddComponent<EventSystem>();
            var camera = new GameObject("Camera") { tag = "MainCamera" };
            camera.AddComponent<Camera>();
            // The camera sits 10 units back looking toward +z, and the cursor is put at the screen
            // centre so its ray hits the ground box.
            camera.transform.position = new Vector3(0, 1, -10);
            var ground = new GameObject("Ground") { layer = Layers.HABITAT };
            ground.AddComponent<BoxCollider>();
            ground.transform.localScale = new Vector3(4, 4, 1);
            Input.mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
            PlayerLoop.Step();

            // The box has depth 1 around z = 0, so the ray hits its front face at z = -0.5.
            Assert.Equal(-0.5f, utilities.WorldMousePoint.z, 3);
            ground.layer = Layers.GUI;
            // On a layer other than HABITAT nothing is hit and the point falls back to zero.
            Assert.Equal(Vector3.zero, utilities.WorldMousePoint);

            // A quarter of the screen maps to the 800 by 600 space with y reversed: x = 800 / 4 =
            // 200, y = 600 - 600 / 4 = 450.
            var il = Utilities.ILScreenPosition(new Vector2(Screen.width / 4f, Screen.height / 4f));
            Assert.Equal(new Lanvania.Common.Point(200, 450), il);
            Assert.Equal(new Vector2(Screen.width / 4f, Screen.height / 4f), Utilities.ActualScreenPosition(il));
            // 2 is 20% of the way from 0 to 10, so Map gives 100 + 0.2 × 100 = 120 and InverseMap
            // counts down from the top, 200 - 20 = 180.
            Assert.Equal(120f, RatioMapping.Map(2, 0, 10, 100, 200), 3);
            Assert.Equal(180f, RatioMapping.InverseMap(2, 0, 10, 100, 200), 3);
            // The centre of an 800 by 600 area is (400, 300) when measured from the lower left.
            Assert.Equal(new Vector2(400, 300), OriginPosition.OriginCenterToOriginLowerLeft(Vector2.zero, 800, 600));

            var model = new GameObject("Model");
            // Twelve indices make 12 / 3 = 4 triangles, the count logged on the next frame.
            model.AddComponent<MeshFilter>().mesh.triangles = new int[12];
            model.AddComponent<TriCounter>();
            PlayerLoop.Step();
            Assert.Contains(Debug.Lines, l => l.Contains("Tri count for Model: 4"));
        }

        [Fact]
        public void RightClickSwitchesToTheNextSceneAndBackHomeKeepingOneSwitcher()
        {
            // The switcher's static _created flag survives between tests; resetting it lets this
            // test create its first switcher again.
            typeof(SwitchSceneOnRightClick).GetField("_created", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);
            SceneManager.Register("Home", () => new GameObject("Switcher").AddComponent<SwitchSceneOnRightClick>().NextScene = UnityScene.MouseTutorial);
            SceneManager.Register(UnityScene.MouseTutorial.ToString(), () => new GameObject("Tutorial"));
            SceneManager.LoadScene("Home");
            PlayerLoop.Step();
            Input.Press(KeyCode.Mouse1);
            PlayerLoop.Step();
            Assert.Equal("MouseTutorial", Application.loadedLevelName);
            // The switcher is kept across the scene load and is still found in the tutorial scene.
            Assert.NotNull(GameObject.Find("Switcher"));

            Input.Press(KeyCode.Mouse1);
            PlayerLoop.Step();
            // Reloading Home runs its factory again, which creates a second Switcher; after two
            // frames only one remains.
            PlayerLoop.Step();
            Assert.Equal("Home", Application.loadedLevelName);
            Assert.Single(PlayerLoop.AllGameObjects(), g => g.name == "Switcher");
        }
    }
}
