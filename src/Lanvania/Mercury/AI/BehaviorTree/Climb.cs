using Lanvania.Interface.Framework;
using Lanvania.Mercury.JungleHabitat;
using Lanvania.Unity3D.SimplyAStar;
using UnityEngine;

namespace Lanvania.Mercury.AI.BehaviorTree
{
    /// <summary>
    /// This behavior node moves a monkey up a tree dynamically calculating its height.
    /// </summary>
    public class Climb : Behavior
    {
        protected const float CLIMB_SPEED = 2.5f;

        private Animator _animator;
        private ICharacterMover _mover;
        private Transform[] _climbPath;
        private float _trunkRadius;
        private int _index;

        /// <summary>
        /// The constructor that adds any specified children behaviors.
        /// </summary>
        /// <param name="logger">The logger.</param>
        /// <param name="behaviorName">The name of the behavior used by its logs.</param>
        /// <param name="animator">The monkey animator</param>
        /// <param name="mover">The monkey mover</param>
        public Climb(ILogger logger, string behaviorName, Animator animator, ICharacterMover mover) : base(logger, behaviorName)
        {
            _animator = animator;
            _mover = mover;
        }

        protected override void OnInitialize()
        {
            // Requires the tree to be set in the context before this runs; a missing key throws.
            IClimbable climbable = (IClimbable)Context[MonkeyContextKeys.TreeToClimb_IClimbable.ToString()];
            _climbPath = climbable.ClimbPath.Waypoints;
            _trunkRadius = climbable.TrunkRadius;
            _index = 0;

            _animator.SetTrigger(MonkeyAnimations.Climb.ToString());
        }

        protected override Status Update()
        {
            // Skips waypoints already below the monkey, so climbing resumes from the current
            // height. A monkey above every waypoint heads for the last one.
            while (_index < _climbPath.Length - 1 && _climbPath[_index].position.y < _mover.Transform.position.y)
            {
                _index++;
            }

            Vector3 destination;
            if (_index == _climbPath.Length - 1)
            {
                // The highest point is in the center of its own trunk.
                destination = _climbPath[_index].position;
            }
            else
            {
                // Moving up to the waypoint point of the list, but snapping to the edge of its trunk's radius.
                Vector3 waypointPoint = _climbPath[_index].position;
                Vector3 towardsAgent = _mover.Transform.position - waypointPoint;
                // The offset is horizontal only, so the target stays at the waypoint's height.
                towardsAgent.y = 0.0f;
                towardsAgent = towardsAgent.normalized;
                destination = waypointPoint + towardsAgent * _trunkRadius;
            }
            _mover.MoveTowards(destination, CLIMB_SPEED, false);

            // Reaching the last waypoint, the index moves past the end and the climb succeeds.
            if (_mover.At(destination))
            {
                _index++;
                if (_index > _climbPath.Length - 1)
                {
                    return Status.Success;
                }
            }

            return Status.Running;
        }

        protected override void OnTerminate()
        {
            
        }
    }
}
