/*
 * Builds a small behaviour tree from Sequence, Repeat, Selector, Inverter and ClearContextBool
 * nodes and ticks it one frame at a time. The test checks that composite nodes wait while a child
 * reports Running and then take its final result. TwoFrames is the child used for this: it counts
 * how often it is initialised and alternates between Running and Success.
 */
using Lanvania.Mercury;
using Lanvania.Mercury.AI.BehaviorTree;
using Uniject.Impl;
using Xunit;

namespace Game.Tests
{
    public class BehaviorTreeTests
    {
        /// <summary>Runs for one frame and succeeds on the next; counts its runs.</summary>
        private class TwoFrames : Behavior
        {
            public int Runs;
            private bool _ran;
            public TwoFrames() : base(new UnityLogger(), "TwoFrames") { }
            protected override void OnInitialize() { Runs++; _ran = false; }
            /// <summary>
            /// OnInitialize clears _ran and each Update flips it, so every run returns Running on
            /// its first frame and Success on its second.
            /// </summary>
            protected override Status Update() { _ran = !_ran; return _ran ? Status.Running : Status.Success; }
            protected override void OnTerminate() { }
        }

        [Fact]
        public void RepeatAndInverterTakeTheResultOfAChildThatRanForFrames()
        {
            var log = new UnityLogger();
            var repeated = new TwoFrames();
            var inverted = new TwoFrames();
            var tree = new BehaviorTree(new Sequence(log, "Seq", new Repeat(log, "Twice", repeated, 2),
                new Selector(log, "Sel", new Inverter(log, "Inv", inverted), new ClearContextBool(log, "Clear", "A"))));
            tree.Context["A"] = true;

            // After three ticks the Repeat has started its child twice, and control has moved on
            // to the inverted child.
            for (int i = 0; i < 3; i++) tree.Tick();
            Assert.Equal(2, repeated.Runs);
            Assert.Same(inverted, tree.CurrentNode);
            tree.Tick();
            // The inverted child's Success becomes failure, so the Selector falls through to
            // ClearContextBool, which sets A to false.
            Assert.Equal(1, inverted.Runs);
            Assert.False((bool)tree.Context["A"]);
            tree.Dispose();
        }
    }
}
