using System;
using System.Collections.Generic;
using System.Threading;
using Lanvania.Common.Tasks;
using Lanvania.Framework;
using Lanvania.Interface.Framework;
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
