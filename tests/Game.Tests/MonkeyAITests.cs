/*
 * Exercises the behavior-tree nodes on their own and then the monkey AI that
 * MonkeyJungleHabitatAIFactory builds, stepping frames by hand and reading the Animator state, the
 * transform and the AI's Context. xUnit builds a fresh instance for every test, so the constructor
 * and the fields below start clean each time. MonkeyAI creates the scene objects and fills
 * _monkey, _animator, _camera, _bus and _assets, so the helpers that read them (State, Flat,
 * Facing) work only after it has run. Randomness comes from Picks, whose queue a test fills before
 * ticking to steer which branch or target is chosen. Log keeps only errors, so the Assert.Empty
 * checks cover errors alone.
 */
using System.Collections.Generic;
using System.Linq;
using Lanvania.Interface.Factory;
using Lanvania.Interface.Framework;
using Lanvania.Common.Extensions;
using Lanvania.Mercury;
using Lanvania.Mercury.AI.BehaviorTree;
using Lanvania.Mercury.JungleHabitat;
using Lanvania.Unity3D.SimplyAStar;
using UnityEngine;
using Xunit;
using ILogger = Lanvania.Interface.Framework.ILogger;

namespace Game.Tests
{
    public class MonkeyAITests
    {
        /// <summary>
        /// Logger stub that drops every level except Error and ErrorFormat, which append to Errors;
        /// ErrorFormat formats first, so the list holds the final text, as the "First, Second"
        /// check below relies on.
        /// </summary>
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
            /// <summary>
            /// Values are consumed in the order enqueued, one per Next call; a value left over is
            /// taken by the next draw, so a test must queue as many picks as the code draws before
            /// its own choice.
            /// </summary>
            public readonly Queue<int> Queued = new Queue<int>();
            public int Next(int max) { return Next(0, max); }
            /// <summary>
            /// Maps a queued value into [min, max) by remainder: Next(0, 3) with 4 queued gives 0 +
            /// 4 % 3 = 1. With the queue empty it returns min, so an unqueued draw always takes the
            /// low end.
            /// </summary>
            public int Next(int min, int max) { return Queued.Count > 0 ? min + Queued.Dequeue() % (max - min) : min; }
            /// <summary>
            /// Fixed at 0.5, so every NextDouble draw is the same.
            /// </summary>
            public double NextDouble() { return 0.5; }
        }

        private readonly Log _log = new Log();
        private readonly Picks _random = new Picks();

        /// <summary>
        /// xUnit builds a new instance per test, so this runs before each test.
        /// </summary>
        public MonkeyAITests()
        {
            PlayerLoop.Reset();
            // Disposing any behavior empties the static list of parentless nodes left by other tests.
            new CheckContextBool(_log, "", "x").Dispose();
        }


        /// <summary>
        /// Climbable stub with a fixed trunk radius of 0.3 that is always climbable; ClimbPath
        /// stays null when not set, which is how a tree without a path is registered.
        /// </summary>
        private class Tree : IClimbable
        {
            public IClimbPath ClimbPath { get; set; }
            public float TrunkRadius { get { return 0.3f; } }
            public bool CurrentlyClimbable { get { return true; } }
        }

        /// <summary>
        /// Timer stub: Out raises OutOfTime directly so a test can end the time on demand, and
        /// Warning is never raised.
        /// </summary>
        private class GameTimer : IRewardGameTimer
        {
            public event System.Action Warning;
            public event System.Action OutOfTime;
            public void Out() { OutOfTime(); }
            public void Pause() { }
        }

        /// <summary>
        /// Null unless a test sets it before calling MonkeyAI, in which case the factory gets it in
        /// place of the scripted Picks.
        /// </summary>
        private IRandomFactory _randomFactory;
        /// <summary>
        /// Tests register their trees here before calling MonkeyAI; the same manager instance is
        /// handed to the factory.
        /// </summary>
        private readonly ClimbableTreeManager _trees = new ClimbableTreeManager();
        private GameObject _monkey;
        private Animator _animator;
        private GameObject _camera;
        private EventBus _bus;
        private JungleHabitatAssetLoader _assets;

        /// <summary>The habitat's monkey with the AI the jungle habitat's factory builds for it.</summary>
        private IAI MonkeyAI(params Vector3[] roamTo)
        {
            _camera = new GameObject("Main Camera");
            _camera.transform.position = new Vector3(0f, 6.5f, 9.2f);
            // Each roamTo point becomes a child of ValidPositions before ValidPositionProvider is
            // added; called with no arguments, the parent has no children.
            var positions = new GameObject("ValidPositions");
            foreach (var position in roamTo)
            {
                Child(positions, "Position", position);
            }
            _bus = new GameObject("EventBus").AddComponent<EventBus>();
            _assets = new GameObject("AssetLoader").AddComponent<JungleHabitatAssetLoader>();
            // Each injected clip is 44100 samples of one channel at 44100 Hz, so one second long;
            // the piano and swing tests compare the monkey's clip to these by reference.
            _assets.PianoChopsticksInjection = AudioClip.Create("PianoChopsticks", 44100, 1, 44100, false);
            _assets.TireSwingAudioClipInjection = AudioClip.Create("TireSwing", 44100, 1, 44100, false);
            _monkey = new GameObject("Monkey");
            _monkey.transform.position = new Vector3(5.34f, 0.1f, -2.72f);
            _animator = _monkey.AddComponent<Animator>();
            var factory = new MonkeyJungleHabitatAIFactory(_log, _randomFactory ?? _random, _trees, _bus, new AudioSourceFactory(), _assets,
                positions.AddComponent<ValidPositionProvider>(), _camera.AddComponent<Camera>());
            return factory.Create(_monkey);
        }

        /// <summary>
        /// True when layer 0 of the monkey's Animator is in the named state.
        /// </summary>
        private bool State(string name)
        {
            return _animator.GetCurrentAnimatorStateInfo(0).IsName(name);
        }

        /// <summary>
        /// Reads the Context entry keyed by the enum's name and casts it; a cast does not copy, so
        /// tests change the list in place and then call Reevaluate. An entry of another type throws
        /// InvalidCastException.
        /// </summary>
        private List<GameObject> List(IAI ai, MonkeyContextKeys key)
        {
            return (List<GameObject>)ai.Context[key.ToString()];
        }

        private bool Facing(Vector3 point)
        {
            // Compares directions on the ground plane only: the unit XZ vector to the point
            // against the monkey's flattened forward. A dot above 0.99 means within about 8.1
            // degrees, since acos(0.99) is about 8.1; a point straight above the monkey gives a
            // zero vector, a dot of 0, and so never counts.
            var to = new Vector2(point.x - _monkey.transform.position.x, point.z - _monkey.transform.position.z).normalized;
            return Vector2.Dot(to, new Vector2(_monkey.transform.forward.x, _monkey.transform.forward.z).normalized) > 0.99f;
        }

        private static GameObject Child(GameObject parent, string name, Vector3 position)
        {
            var child = new GameObject(name);
            // Parented first and then given a world position, so the child lands on the given
            // world point whatever the parent's transform; callers pass world coordinates.
            child.transform.SetParent(parent.transform);
            child.transform.position = position;
            return child;
        }

        private float Flat(Vector3 point)
        {
            // Horizontal distance ignoring height: a monkey at (1, 2, 1) is 0 from (1, 0, 1),
            // which is why the climb tests check y separately.
            return new Vector2(_monkey.transform.position.x - point.x, _monkey.transform.position.z - point.z).magnitude;
        }

        /// <summary>Runs frames until the condition holds (true) or the frames run out (false).</summary>
        private static bool Until(IAI ai, System.Func<bool> condition, int frames = 300)
        {
            // Checks before each frame, so a condition already true runs no frames; the check
            // after the loop lets a condition that turned true on the last frame still pass.
            for (int i = 0; i < frames && !condition(); i++)
            {
                Frames(ai, 1);
            }
            return condition();
        }

        /// <summary>Runs the frame loop alone until the condition holds (true) or 300 frames have run (false).</summary>
        private static bool Steps(System.Func<bool> condition)
        {
            // Steps only the frame loop and never calls ai.Tick, for the controller test where the
            // AI is driven from the loop.
            for (int i = 0; i < 300 && !condition(); i++)
            {
                PlayerLoop.Step();
            }
            return condition();
        }

        private static void Frames(IAI ai, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // One loop step, then one AI tick; the frame counts asserted below are in these
                // units.
                PlayerLoop.Step();
                ai.Tick();
            }
        }

        [Fact]
        public void SequenceResumesAfterARunningWaitAndSelectorFallsBackThroughInverter()
        {
            // Sequence of check A, wait 0.5 and clear A; the root selector tries it first and has
            // the inverted CheckB branch to fall back to.
            var seq = new Sequence(_log, "Seq", new CheckContextBool(_log, "Check", "A"),
                new WaitForDeterministicTime(_log, "Wait", 0.5f), new ClearContextBool(_log, "Clear", "A"));
            var tree = new BehaviorTree(new Selector(_log, "Root", seq,
                new Inverter(_log, "Inv", new CheckContextBool(_log, "CheckB", "B"))));
            tree.Context["A"] = true;
            tree.Context["B"] = true;

            // After 10 frames the wait is expected still running with A untouched, so the sequence
            // carries on from the wait instead of restarting at the check.
            Frames(tree, 10);
            Assert.Equal("Wait", tree.CurrentNode.BehaviorName);
            Assert.True((bool)tree.Context["A"]);
            // Six more frames finish the wait and clear A; with A false the check fails and the
            // selector ends on the inverter's CheckB.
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

            // With a node set on Dynamic and the tree reevaluated, the test expects the RandomWait
            // it holds to be current after 14 frames and the selector again after the 15th.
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
            // Count of 2: the test expects the child's failure back as Failure at once, and
            // Success from the tick after A is set.
            var counted = new BehaviorTree(new Repeat(_log, "Twice", new CheckContextBool(_log, "Check", "A"), 2));
            counted.Context["A"] = false;
            Assert.Equal(Status.Failure, counted.CurrentNode.Tick(counted));
            counted.Context["A"] = true;
            Assert.Equal(Status.Success, counted.CurrentNode.Tick(counted));
            // Disposed before the next tree is built, since a second live parentless tree is
            // logged as an error, as the test below shows.
            counted.Dispose();

            // Count of -1 repeats without end: each pass waits 0.2 then clears A, and 7 frames are
            // expected to finish a pass, so A set again is cleared again.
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
            // Two trees whose roots both have no parent: the first tick logs nothing, the second
            // logs one error naming both.
            var first = new BehaviorTree(new CheckContextBool(_log, "First", "A"));
            var second = new BehaviorTree(new CheckContextBool(_log, "Second", "A"));
            first.Tick();
            Assert.Empty(_log.Errors);
            second.Tick();
            Assert.Contains("First, Second", Assert.Single(_log.Errors));
            // Disposing empties the parentless list (see the constructor), so ticking the second
            // tree alone adds no error.
            first.Dispose();
            second.Tick();
            Assert.Single(_log.Errors);
        }

        [Fact]
        public void MonkeyRoamsToAValidPositionAlongHexWaypointsAndClaps()
        {
            // Both points become valid positions; whichever one the monkey heads for, it must stop
            // within 0.05 of it.
            var here = new Vector3(1f, 0f, 1f);
            var there = new Vector3(-2f, 0f, 3f);
            var ai = MonkeyAI(here, there);
            Assert.True(Until(ai, () => State("Running")));
            Assert.True(Until(ai, () => Flat(here) < 0.05f || Flat(there) < 0.05f));
            // Precision 3 rounds both values to three decimals, so the monkey must stand at -0.05,
            // below the 0.1 it starts at.
            Assert.Equal(-0.05f, _monkey.transform.position.y, 3);
            Assert.True(Until(ai, () => State("IdleHandClap")));
        }

        [Fact]
        public void MonkeyRunsToAPickedTreeAndClimbsIt()
        {
            // A trunk at (1, 0, 1) with waypoints at heights 0.2, 1 and 2; Child sets world
            // positions, so they sit on the trunk's axis.
            var trunk = new GameObject("Tree_2");
            trunk.transform.position = new Vector3(1f, 0f, 1f);
            var path = new List<Transform>();
            foreach (var y in new[] { 0.2f, 1f, 2f })
            {
                path.Add(Child(trunk, "Waypoint", new Vector3(1f, y, 1f)).transform);
            }
            _trees.Register(new Tree { ClimbPath = new ClimbPath(path) });
            var ai = MonkeyAI();
            // The idle branch picks its second child: climbing a tree.
            _random.Queued.Enqueue(1);
            // On reaching Climb the monkey must be within 0.4 of the trunk horizontally, and once
            // it claps it must be above 1.6, near the top waypoint at 2.
            Assert.True(Until(ai, () => State("Climb")));
            Assert.True(Flat(trunk.transform.position) < 0.4f);
            Assert.True(Until(ai, () => State("IdleHandClap")));
            Assert.True(_monkey.transform.position.y > 1.6f);
        }

        [Fact]
        public void MonkeySkipsATreeWithoutAPathAndClimbsDownOntoAShorterTreeBeside()
        {
            // Registered in order: no path, the tall tree with its top waypoint at 3, and the low
            // one at x 1.8 with its top at 0.5.
            var tall = new GameObject("Tree_2");
            var low = new GameObject("Tree_3");
            _trees.Register(new Tree());
            _trees.Register(new Tree { ClimbPath = new ClimbPath(new[] { 0.2f, 1f, 2f, 3f }.Select(y => Child(tall, "Waypoint", new Vector3(1f, y, 1f)).transform).ToList()) });
            _trees.Register(new Tree { ClimbPath = new ClimbPath(new[] { 0.2f, 0.5f }.Select(y => Child(low, "Waypoint", new Vector3(1.8f, y, 1f)).transform).ToList()) });
            var ai = MonkeyAI();
            // Climbing is picked, then the pathless tree, which is dropped, then the tall one.
            _random.Queued.Enqueue(1);
            _random.Queued.Enqueue(0);
            _random.Queued.Enqueue(0);
            Assert.True(Until(ai, () => State("IdleHandClap")));
            // Above 2.5 shows the tall tree was climbed, not the pathless one.
            Assert.True(_monkey.transform.position.y > 2.5f);
            // Climbing again, the tall tree just climbed is passed over for the short one, whose top is below the monkey.
            _random.Queued.Enqueue(1);
            Assert.True(Until(ai, () => State("Climb")));
            Assert.True(Until(ai, () => State("IdleHandClap")));
            // Ending near x 1.8 and below 1 shows the monkey went down onto the low tree rather
            // than staying on the tall one.
            Assert.True(Flat(new Vector3(1.8f, 0f, 1f)) < 0.4f && _monkey.transform.position.y < 1f);
        }

        [Fact]
        public async System.Threading.Tasks.Task MonkeyStandingOnTheOnlyValidPositionSitsInsteadOfRoaming()
        {
            var only = new Vector3(1f, 0f, 1f);
            var ai = MonkeyAI(only);
            // The sit check runs on a pool thread under a 20 second WaitAsync: if a frame never
            // returns, WaitAsync throws TimeoutException and the test fails instead of blocking
            // the run.
            Assert.True(Until(ai, () => Flat(only) < 0.05f));
            // No position is left to roam to: the monkey sits down rather than the frame hanging.
            Assert.True(await System.Threading.Tasks.Task.Run(() => Until(ai, () => State("SitDown"))).WaitAsync(System.TimeSpan.FromSeconds(20)));
        }

        [Fact]
        public void MonkeyChasesTheClosestBananaEatsItAndCelebrates()
        {
            var ai = MonkeyAI();
            // Horizontal distances from the monkey's start (5.34, -2.72): far is about 9.73 away
            // and near about 3.76, so near is the one chased.
            var far = new GameObject("Banana");
            far.transform.position = new Vector3(-4f, 0f, 0f);
            var near = new GameObject("Banana");
            near.transform.position = new Vector3(2f, 0f, -1f);
            List(ai, MonkeyContextKeys.Bananas_ListGameObject).AddRange(new[] { far, near });
            ai.Reevaluate();
            // The banana rolls on while the monkey runs after it.
            for (int i = 0; i < 10; i++)
            {
                // Moving 0.05 on x for each of 10 frames leaves near at x 2.5; the Flat check
                // below needs the monkey at that moved spot, not the start.
                near.transform.position += new Vector3(0.05f, 0f, 0f);
                Frames(ai, 1);
            }
            Assert.True(Until(ai, () => State("Eat")));
            Assert.True(Flat(near.transform.position) < 0.05f);
            // Unity's == treats a destroyed object as null, so this waits for the banana to be
            // destroyed; the list must then hold only far.
            Assert.True(Until(ai, () => near == null));
            Assert.Equal(new[] { far }, List(ai, MonkeyContextKeys.Bananas_ListGameObject));
            Assert.True(Until(ai, () => State("Flip")));
            Assert.True(Until(ai, () => State("Splash")));
        }

        [Fact]
        public void MonkeyRunsToAJustPurchasedPianoTurnsToItAndPlaysWithItsSound()
        {
            var ai = MonkeyAI(new Vector3(-2f, 0f, 3f), new Vector3(1f, 0f, 1f));
            var piano = new GameObject("Piano");
            piano.transform.position = new Vector3(2f, 0f, 0f);
            // The seat is a PlayerPosition child one unit from the piano along z; the monkey must
            // stop within 0.05 of it and face the piano itself.
            var seat = Child(piano, "PlayerPosition", new Vector3(2f, 0f, -1f));
            List(ai, MonkeyContextKeys.Instruments_ListGameObjects).Add(piano);
            ai.Context[MonkeyContextKeys.InstrumentJustPurchased_Bool.ToString()] = true;
            // Fetched before any frame runs, so the AudioSource must already be on the monkey once
            // MonkeyAI returns.
            var sound = _monkey.GetComponent<AudioSource>();

            Assert.True(Until(ai, () => State("PianoChopsticks")));
            Assert.True(Flat(seat.transform.position) < 0.05f);
            Assert.True(Facing(piano.transform.position));
            // The purchase flag must be cleared by the time the piano state is reached, and the
            // sound stopped once the state is left.
            Assert.False((bool)ai.Context[MonkeyContextKeys.InstrumentJustPurchased_Bool.ToString()]);
            Assert.True(Until(ai, () => sound.isPlaying));
            Assert.Same(_assets.PianoChopsticks, sound.clip);
            Assert.True(Until(ai, () => !State("PianoChopsticks")));
            Assert.False(sound.isPlaying);
        }

        [Fact]
        public void MonkeyJumpsOnAHutsTireSwingAndFinishesTheSwingBeforeCustomization()
        {
            var ai = MonkeyAI();
            var hut = new GameObject("Hut");
            var swing = hut.AddComponent<Animator>();
            // Hut built with a jump start point, a joint4/joint5/joint6 chain and a
            // SwingHandTarget at (2, 1, 3) under joint6.
            var jumpStart = Child(hut, "JumpStartPosition", new Vector3(2f, 0f, 2f));
            var joint = Child(Child(Child(hut, "joint4", Vector3.zero), "joint5", Vector3.zero), "joint6", Vector3.zero);
            var target = Child(joint, "SwingHandTarget", new Vector3(2f, 1f, 3f));
            List(ai, MonkeyContextKeys.Huts_ListGameObjects).Add(hut);
            int started = 0;
            // Counts OnMonkeySwingStarted raises; exactly one is expected.
            _bus.OnMonkeySwingStarted += (s, e) => started++;
            var sound = _monkey.GetComponent<AudioSource>();

            Assert.True(Until(ai, () => ((IBehaviorTree)ai).CurrentNode.BehaviorName == "TireSwingAnimation"));
            Assert.True(Flat(jumpStart.transform.position) < 0.05f);
            Assert.True(Until(ai, () => State("TireSwing")));
            Assert.Equal(1, started);
            Assert.True(Until(ai, () => swing.GetCurrentAnimatorStateInfo(0).IsName("Swing")));
            // Exact equality: while swinging the monkey sits on the hand target's world position.
            Assert.Equal(target.transform.position, _monkey.transform.position);
            Assert.True(sound.isPlaying && sound.loop);
            Assert.Same(_assets.TireSwingAudioClip, sound.clip);

            // Customization flagged mid-swing: after 5 more frames the monkey is still on the
            // target, so the swing finishes first; only then does the looping sound stop and the
            // monkey walk to a fixed point and turn to the camera.
            ai.Context[MonkeyContextKeys.IsBeingCustomized_Bool.ToString()] = true;
            ai.Reevaluate();
            Frames(ai, 5);
            Assert.Equal(target.transform.position, _monkey.transform.position);
            Assert.True(Until(ai, () => !sound.isPlaying));
            Assert.True(Until(ai, () => Flat(new Vector3(-3.064f, 0f, -3.9285f)) < 0.05f));
            Assert.True(Until(ai, () => Facing(_camera.transform.position)));
        }

        [Fact]
        public void MonkeyLooksAtTheCameraWavesAndSleepsWhenTimeIsUp()
        {
            var ai = MonkeyAI();
            // Only the leave flag is set; the monkey must face the camera while waving and then
            // sleep.
            ai.Context[MonkeyContextKeys.TimeToLeave_Bool.ToString()] = true;
            Assert.True(Until(ai, () => State("Wave")));
            Assert.True(Facing(_camera.transform.position));
            Assert.True(Until(ai, () => State("Sleep")));
        }

        [Fact]
        public void ControllerTicksTheAIEachFrameAndTurnsEventsIntoContext()
        {
            // Set before MonkeyAI so the factory receives this real RandomFactory instead of
            // Picks.
            _randomFactory = new Lanvania.Common.RandomFactory();
            var ai = MonkeyAI(new Vector3(1f, 0f, 1f), new Vector3(-2f, 0f, 3f));
            var timer = new GameTimer();
            var customizer = new GameObject("Customizer").AddComponent<ActivatableAction>();
            var material = new Material();
            var controller = new HabitatMonkeyController(_bus, timer, ai, material, customizer);
            // The hook ties the controller to the monkey object; from here on Steps advances only
            // the frame loop, so everything the AI does must come through the controller.
            new MonoBehaviourHookFactory().Create(controller, _monkey);
            var banana = new GameObject("Banana");
            banana.transform.position = new Vector3(3f, 0f, -2f);

            // The fired banana must end up eaten, the customizer's activation must send the monkey
            // to the same fixed point as in the swing test, and a colour request must set the
            // material the controller was given.
            _bus.OnBananaFired.RaiseEvent(null, new BananaFiredEventArgs(banana));
            Assert.True(Steps(() => banana == null));
            customizer.Activate();
            Assert.True(Steps(() => Flat(new Vector3(-3.064f, 0f, -3.9285f)) < 0.05f));
            _bus.OnSetMonkeyColorRequested.RaiseEvent(null, new MonkeyColorSelectedArgs(Color.red));
            Assert.Equal(Color.red, material.color);
            // The customization is celebrated once, then the flag is cleared.
            Assert.True((bool)ai.Context[MonkeyContextKeys.CustomizationOccured_Bool.ToString()]);
            Assert.True(Steps(() => !(bool)ai.Context[MonkeyContextKeys.CustomizationOccured_Bool.ToString()]));
            // Ending the timer must bring the wave, as setting TimeToLeave does in the test above.
            timer.Out();
            Assert.True(Steps(() => State("Wave")));
        }
    }
}
