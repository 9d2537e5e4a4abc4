using System.Collections.Generic;
using Lanvania.Interface.Factory;
using Lanvania.Interface.Framework;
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


        private class Tree : IClimbable
        {
            public IClimbPath ClimbPath { get; set; }
            public float TrunkRadius { get { return 0.3f; } }
            public bool CurrentlyClimbable { get { return true; } }
        }

        private GameObject _monkey;
        private Animator _animator;
        private JungleHabitatCharacterMover _mover;
        private readonly Pathfinding _paths = new Pathfinding(PathfinderType.HexMap);

        /// <summary>The monkey as MonkeyBaseAIFactory sets it up.</summary>
        private void Monkey(Vector3 at)
        {
            _monkey = new GameObject("Monkey");
            _monkey.transform.position = at;
            _animator = _monkey.AddComponent<Animator>();
            var controller = _monkey.AddComponent<CharacterController>();
            controller.center = new Vector3(0f, 0.23f, 0f);
            controller.radius = 0.18f;
            controller.height = 0.36f;
            _mover = new JungleHabitatCharacterMover(_log, controller, _monkey.transform);
        }

        private PlayAnimation Anim(MonkeyAnimations animation)
        {
            return new PlayAnimation(_log, animation + "Animation", _animator, animation.ToString(), null, 1, 0.9f, "Base Layer");
        }

        private RunToLocationViaWaypoints RunVia()
        {
            return new RunToLocationViaWaypoints(_log, "RunToLocationViaWayPoints", _animator, _mover, _paths);
        }

        private static GameObject Child(GameObject parent, string name, Vector3 position)
        {
            var child = new GameObject(name);
            child.transform.SetParent(parent.transform);
            child.transform.position = position;
            return child;
        }

        private static float Flat(Vector3 a, Vector3 b)
        {
            return new Vector2(a.x - b.x, a.z - b.z).magnitude;
        }

        /// <summary>Runs frames until the condition holds (true) or the frames run out (false).</summary>
        private static bool Until(IAI ai, System.Func<bool> condition, int frames = 300)
        {
            for (int i = 0; i < frames && !condition(); i++)
            {
                Frames(ai, 1);
            }
            return condition();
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

        [Fact]
        public void MonkeyRunsToAPointAlongHexWaypointsOnTheGround()
        {
            Monkey(new Vector3(0f, 0.1f, 0f));
            var tree = new BehaviorTree(new Sequence(_log, "Run", new SetRunToLocation(_log, "Set", new Vector3(3f, 0f, 2f)), RunVia()));
            Frames(tree, 1);
            Assert.Equal(8, _paths.Path.Count);
            Assert.True(Until(tree, () => _animator.GetCurrentAnimatorStateInfo(0).IsName("Running")));
            Assert.True(Until(tree, () => _paths.Path.Count == 0));
            Assert.True(Flat(_monkey.transform.position, new Vector3(3f, 0f, 2f)) < 0.05f);
            Assert.Equal(-0.05f, _monkey.transform.position.y, 3);
        }

        [Fact]
        public void MonkeyPicksAClimbableTreeRunsToItAndClimbsToTheTop()
        {
            Monkey(new Vector3(-2f, 0f, 0f));
            var trunk = new GameObject("Tree_2");
            trunk.transform.position = new Vector3(1f, 0f, 1f);
            var path = new List<Transform>();
            foreach (var y in new[] { 0.2f, 1f, 2f })
            {
                path.Add(Child(trunk, "Waypoint", new Vector3(1f, y, 1f)).transform);
            }
            var trees = new ClimbableTreeManager();
            trees.Register(new Tree { ClimbPath = new ClimbPath(path) });
            var tree = new BehaviorTree(new Sequence(_log, "ClimbATree",
                new PickATree(_log, "PickATree", trees, _random, _monkey.transform), RunVia(),
                new Climb(_log, "Climb", _animator, _mover), Anim(MonkeyAnimations.IdleHandClap)));

            Assert.True(Until(tree, () => tree.CurrentNode.BehaviorName == "Climb"));
            Assert.True(Flat(_monkey.transform.position, trunk.transform.position) < 0.31f);
            Assert.True(Until(tree, () => tree.CurrentNode.BehaviorName == "IdleHandClapAnimation"));
            Assert.True(_monkey.transform.position.y > 1.6f);
            // On top of the only tree, the monkey picks no tree to climb.
            Assert.True(Until(tree, () => tree.CurrentNode.BehaviorName == "PickATree"));
        }

        [Fact]
        public void MonkeyChasesTheClosestBananaAndEatsIt()
        {
            Monkey(new Vector3(0f, 0f, 0f));
            var far = new GameObject("Banana");
            far.transform.position = new Vector3(-4f, 0f, 0f);
            var near = new GameObject("Banana");
            near.transform.position = new Vector3(2f, 0f, 1f);
            var tree = new BehaviorTree(new Sequence(_log, "EatBananas",
                new PickClosestBanana(_log, "ChooseBanana", _monkey.transform),
                new RepeatOnFailure(_log, "RepeatBananaChase", new FollowObjectViaWayPoints(_log, "FollowContextObject", _animator, _mover, _paths)),
                Anim(MonkeyAnimations.Eat)));
            tree.Context[MonkeyContextKeys.Bananas_ListGameObject.ToString()] = new List<GameObject> { far, near };

            Frames(tree, 10);
            Assert.Same(near, tree.Context[MonkeyContextKeys.ChosenBanana_GameObject.ToString()]);
            // The banana rolls on while the monkey runs after it.
            for (int i = 0; i < 10; i++)
            {
                near.transform.position += new Vector3(0.05f, 0f, 0f);
                Frames(tree, 1);
            }
            Assert.True(Until(tree, () => _animator.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.Eat")));
            Assert.True(Flat(_monkey.transform.position, near.transform.position) < 0.05f);
        }

        [Fact]
        public void MonkeyTurnsTowardsAPointOnItsRightThenLooksAtTheCamera()
        {
            Monkey(new Vector3(0f, 0f, 0f));
            var camera = new GameObject("Camera");
            camera.transform.position = new Vector3(-5f, 3f, -5f);
            var point = new Vector3(3f, 0f, 0f);
            var tree = new BehaviorTree(new Sequence(_log, "Turn",
                new TurnToFace(_log, "TurnToFaceDestination", _mover, _animator),
                new LookAt(_log, "LookAtTheCamera", _monkey.transform, camera.transform, 0.1f, 0.1f)));
            tree.Context[MonkeyContextKeys.PositionToFace_Vector3.ToString()] = point;

            Assert.True(_mover.AngleBetween(point) > 180f);
            Assert.True(Until(tree, () => _animator.GetCurrentAnimatorStateInfo(0).IsName("TurnRight")));
            Assert.True(Until(tree, () => tree.CurrentNode.BehaviorName == "LookAtTheCamera"));
            Assert.True(Until(tree, () => tree.CurrentNode.BehaviorName != "LookAtTheCamera"));
            var toCamera = new Vector2(camera.transform.position.x, camera.transform.position.z).normalized;
            Assert.True(Vector2.Dot(toCamera, new Vector2(_monkey.transform.forward.x, _monkey.transform.forward.z)) > 0.99f);
        }
    }
}
