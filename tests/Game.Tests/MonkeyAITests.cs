using System.Collections.Generic;
using Lanvania.Interface.Factory;
using Lanvania.Interface.Framework;
using Lanvania.Mercury;
using Lanvania.Mercury.AI.BehaviorTree;
using UnityEngine;
using Xunit;
using ILogger = Lanvania.Interface.Framework.ILogger;

namespace Game.Tests
{
    public class MonkeyAITests
    {
        private class Log : ILogger
        {
            public readonly List<string> Errors = new List<string>();
            public void Debug(string message) { }
            public void DebugFormat(string message, params object[] args) { }
            public void Info(string message, bool forceUpload = false) { }
            public void InfoFormat(string message, params object[] args) { }
            public void Warning(string message) { }
            public void WarnFormat(string message, params object[] args) { }
            public void Error(string message) { Errors.Add(message); }
            public void ErrorFormat(string message, params object[] args) { Errors.Add(string.Format(message, args)); }
            public void ForceLogToEngine(LogLevel logLevel, string message, int? measurement = null) { }
        }

        /// <summary>Hands out the queued numbers (kept in range), then 0.</summary>
        private class Picks : IRandomFactory
        {
            public readonly Queue<int> Queued = new Queue<int>();
            public int Next(int max) { return Next(0, max); }
            public int Next(int min, int max) { return Queued.Count > 0 ? min + Queued.Dequeue() % (max - min) : min; }
            public double NextDouble() { return 0.5; }
        }

        private readonly Log _log = new Log();
        private readonly Picks _random = new Picks();

        public MonkeyAITests()
        {
            PlayerLoop.Reset();
            // Disposing any behavior empties the static list of parentless nodes left by other tests.
            new CheckContextBool(_log, "", "x").Dispose();
        }

        private static void Frames(IAI ai, int count)
        {
            for (int i = 0; i < count; i++)
            {
                PlayerLoop.Step();
                ai.Tick();
            }
        }

        [Fact]
        public void SequenceResumesAfterARunningWaitAndSelectorFallsBackThroughInverter()
        {
            var seq = new Sequence(_log, "Seq", new CheckContextBool(_log, "Check", "A"),
                new WaitForDeterministicTime(_log, "Wait", 0.5f), new ClearContextBool(_log, "Clear", "A"));
            var tree = new BehaviorTree(new Selector(_log, "Root", seq,
                new Inverter(_log, "Inv", new CheckContextBool(_log, "CheckB", "B"))));
            tree.Context["A"] = true;
            tree.Context["B"] = true;

            Frames(tree, 10);
            Assert.Equal("Wait", tree.CurrentNode.BehaviorName);
            Assert.True((bool)tree.Context["A"]);
            Frames(tree, 6);
            Assert.False((bool)tree.Context["A"]);
            Assert.Equal("CheckB", tree.CurrentNode.BehaviorName);
            Assert.Empty(_log.Errors);
        }

        [Fact]
        public void RandomSelectorDropsFailedChildrenAndDynamicTicksTheNodeSet()
        {
            var dynamic = new Dynamic(_log, "Dynamic");
            var random = new RandomSelector(_log, "Random", _random,
                dynamic, new CheckContextBool(_log, "Check", "A"), new ClearContextBool(_log, "Clear", "B"));
            var tree = new BehaviorTree(random);
            tree.Context["A"] = false;
            tree.Context["B"] = true;
            // Dynamic has no node yet and fails, then Check fails, and Clear is the only one left.
            _random.Queued.Enqueue(0);
            _random.Queued.Enqueue(0);
            Frames(tree, 1);
            Assert.False((bool)tree.Context["B"]);

            dynamic.SetNode(new WaitForRandomTime(_log, "RandomWait", 0f, 1f, _random));
            tree.Reevaluate();
            _random.Queued.Enqueue(0);
            Frames(tree, 14);
            Assert.Equal("RandomWait", tree.CurrentNode.BehaviorName);
            Frames(tree, 1);
            Assert.Equal("Random", tree.CurrentNode.BehaviorName);
        }

        [Fact]
        public void RepeatCountsSuccessesOrRepeatsForever()
        {
            var counted = new BehaviorTree(new Repeat(_log, "Twice", new CheckContextBool(_log, "Check", "A"), 2));
            counted.Context["A"] = false;
            Assert.Equal(Status.Failure, counted.CurrentNode.Tick(counted));
            counted.Context["A"] = true;
            Assert.Equal(Status.Success, counted.CurrentNode.Tick(counted));
            counted.Dispose();

            var forever = new BehaviorTree(new Repeat(_log, "Forever", new Sequence(_log, "Seq",
                new WaitForDeterministicTime(_log, "Wait", 0.2f), new ClearContextBool(_log, "Clear", "A")), -1));
            forever.Context["A"] = true;
            Frames(forever, 7);
            Assert.False((bool)forever.Context["A"]);
            forever.Context["A"] = true;
            Frames(forever, 7);
            Assert.False((bool)forever.Context["A"]);
        }

        [Fact]
        public void ASecondParentlessNodeIsReportedUntilTheTreeIsDisposed()
        {
            var first = new BehaviorTree(new CheckContextBool(_log, "First", "A"));
            var second = new BehaviorTree(new CheckContextBool(_log, "Second", "A"));
            first.Tick();
            Assert.Empty(_log.Errors);
            second.Tick();
            Assert.Contains("First, Second", Assert.Single(_log.Errors));
            first.Dispose();
            second.Tick();
            Assert.Single(_log.Errors);
        }
    }
}
