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
using StandIn;
using Uniject.Impl;
using UnityEngine;
using Xunit;
using Zenject;

namespace Game.Tests
{
    public class CoreTests
    {
        public CoreTests()
        {
            PlayerLoop.Reset();
        }

        private class Clock : IDateTime
        {
            public DateTime Now { get; set; }
        }

        private class LoggedIn : IAuthenticationInfo
        {
            public bool IsStudentLoggedIn { get { return true; } }
            public string LoggedInUser { get { return "ana"; } }
        }

        /// <summary>The logging part of InjectionRoot's bindings, with the engine at the given address.</summary>
        private static DiContainer ComposeLogging(string engineAddress)
        {
            var container = new DiContainer();
            container.Install<LoggingModule>();
            container.Install<UnityModule>();
            container.Bind<IAuthenticationInfo>().ToInstance(new LoggedIn());
            container.Bind<ILogTransformer>().ToSingle<StateInjectingLogTransformer>();
            container.Resolve<IPreferences>().SetString("EngineAddress", engineAddress);
            return container;
        }

        [Fact]
        public void UploadLoggerSendsEntriesToTheEngineKeepsThemAfterAFailedSendAndSavesThemForTheNextRun()
        {
            var data = Directory.CreateTempSubdirectory().FullName;
            Application.persistentDataPath = Path.Combine(data, "player");
            UploadLogger.ClearUploadQueue();
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var server = new StandInServer(((IPEndPoint)probe.LocalEndpoint).Port, data);
            probe.Stop();
            server.Start();
            var container = ComposeLogging(server.Address);
            var logger = container.Resolve<ILogger>();
            logger.Warning("before the finish");
            container.Resolve<LoggingModule.Finisher>().Finish();
            logger.Debug("below the threshold");
            logger.Warning("disk full");
            Assert.Equal(1, UploadLogger.UploadQueueCount);

            PlayerLoop.Step();
            Assert.Equal(0, UploadLogger.UploadQueueCount);
            var sent = File.ReadAllText(Path.Combine(data, "logs.jsonl"));
            Assert.Contains("[Initial 0] disk full", sent);
            Assert.Contains("\"Username\":\"ana\"", sent);
            Assert.DoesNotContain("before the finish", sent);

            server.Dispose();
            logger.Error("engine gone");
            PlayerLoop.Step();
            Assert.Equal(1, UploadLogger.UploadQueueCount);
            Assert.NotEqual("", container.Resolve<IPreferences>().GetString("LogUploadRetryWaitStart"));

            UnityEngine.Object.DestroyImmediate(((UnityGameObject)container.Resolve<UploadLogger>().GameObject).Obj);
            Assert.Equal(0, UploadLogger.UploadQueueCount);
            Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "Log.xml")));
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
            var chain = settings.ContinueWith(_ => media.Task.ContinueWith(m =>
            {
                stages.Add("media " + m.Result);
                completingThread = Environment.CurrentManagedThreadId;
            }, TaskContinuationOptions.OnlyOnRanToCompletion), TaskContinuationOptions.OnlyOnRanToCompletion);
            Assert.Empty(stages);
            var worker = new Thread(() => media.SetResult("ready"));
            worker.Start();
            worker.Join();
            Assert.Equal(new[] { "media ready" }, stages);
            Assert.Equal(worker.ManagedThreadId, completingThread);
            Assert.True(chain.Result.IsCompleted);

            var failed = new TaskCompletionSource<int>();
            var skipped = failed.Task.ContinueWith(t => stages.Add("skipped"), TaskContinuationOptions.OnlyOnRanToCompletion);
            var seen = failed.Task.ContinueWith(t => t.Exception.InnerException.Message);
            failed.SetException(new InvalidOperationException("lookup failed"));
            Assert.True(skipped.IsCanceled);
            Assert.Equal("lookup failed", seen.Result);
            Assert.Throws<InvalidOperationException>(() => failed.SetResult(1));
            Assert.Single(stages);
        }

        [Fact]
        public void PreferenceWrappersLogChangesAndSwitchDebugLoggingOffAfterADay()
        {
            var container = new DiContainer();
            container.Install<UnityModule>();
            var raw = container.Resolve<IPreferences>();
            raw.DeleteKey("DebugLogging");
            raw.DeleteKey("DebugLoggingSetTime");
            raw.SetString("EngineAddress", "127.0.0.1:1");
            var clock = new Clock { Now = new DateTime(2026, 1, 1, 8, 0, 0) };
            Debug.Lines.Clear();
            IPreferences prefs = new PreferencesWithDebugAutoReset(raw, clock);
            prefs = new PreferenceChangeLogger(prefs, new UnityLogger());

            prefs.SetString("EngineAddress", "127.0.0.1:1");
            prefs.SetString("EngineAddress", "127.0.0.1:2");
            prefs.SetBoolean("DebugLogging", true);
            Assert.Equal(2, Debug.Lines.Count);
            Assert.Contains("EngineAddress changed from '127.0.0.1:1' to '127.0.0.1:2'", Debug.Lines[0]);

            clock.Now = clock.Now.AddHours(23);
            Assert.True(prefs.GetBoolean("DebugLogging"));
            clock.Now = clock.Now.AddHours(2);
            Assert.False(prefs.GetBoolean("DebugLogging"));
            Assert.False(raw.GetBoolean("DebugLogging"));
        }
    }
}
