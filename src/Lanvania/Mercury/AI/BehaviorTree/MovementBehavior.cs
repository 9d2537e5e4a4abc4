using Lanvania.Activities;
using Lanvania.Interface.Framework;
using UnityEngine;

namespace Lanvania.Mercury.AI.BehaviorTree
{
    /// <summary>
    /// The base of any behaviors that deal with moving a character in some way.
    /// </summary>
    public abstract class MovementBehavior : Behavior
    {
        protected enum ColliderPoint
        {
            Bottom,
            Top,
            Center
        }
        private const float GRAVITY = -20.0f;
        protected const float DELTA_TOLERANCE_2D = 0.05f;
        protected const float DELTA_TOLERANCE = 0.3f;
        protected const float ROTATION_SPEED = 0.5f;
        protected const float GROUND_SPEED = 5.85f;
        protected const float CLIMB_SPEED = 2.5f;

        /// <summary>
        /// Vertical velocity is saved in this base class because movement and graivity is applied between multiple movement behaviors.
        /// </summary>
        protected float _verticalVelocity;
        protected CharacterController _controller;
        protected Transform _transform;

        protected MovementBehavior(ILogger logger, string behaviorName, CharacterController controller, Transform transform) : base(logger, behaviorName)
        {
            _controller = controller;
            _transform = transform;
        }

        /// <summary>
        /// Rotates the monkey agent to face the current destination.
        /// </summary>
        /// <param name="point">The point to face.</param>
        protected void LookAt(Vector3 point)
        {
            // Making sure we don't take the y magnitude into account.
            Vector3 position = new Vector3(point.x, _transform.forward.y + _transform.position.y, point.z);

            Vector3 lookTarget = Vector3.Lerp(_transform.position + _transform.forward, position, ROTATION_SPEED);

            _transform.LookAt(lookTarget);
        }

        /// <summary>
        /// Determining if the agent is at the destination. One of three collider points can be selected at which both should be within <paramref name="deltaTolerance"/>.
        /// </summary>
        /// <param name="point">Where the agent wants to be.</param>
        /// <param name="deltaTolerance">The distance to the destination that is acceptable.</param>
        /// <param name="colliderPoint">Which collider point should be checked against <paamref name="point"/></param>
        /// <returns>If the <paramref name="point"/> is withing a range of <paramref name="deltaTolerance"/> the function returns true. False otherwise.</returns>
        protected bool At(Vector3 point, float deltaTolerance = DELTA_TOLERANCE, ColliderPoint colliderPoint = ColliderPoint.Bottom)
        {
            Vector3 colliderPosition;
            switch (colliderPoint)
            {
                case ColliderPoint.Top:
                    // Center is relative to the transform, so these give the capsule's top, middle
                    // and bottom in world space, ignoring scale and rotation.
                    colliderPosition = _transform.position + _controller.center + Vector3.up * _controller.height / 2;
                    break;
                case ColliderPoint.Center:
                    colliderPosition = _transform.position + _controller.center;
                    break;
                default:
                    colliderPosition = _transform.position + _controller.center - Vector3.up * _controller.height / 2;
                    break;
            }

            float delta = (point - colliderPosition).magnitude;

            return delta < deltaTolerance;
        }

        /// <summary>
        /// Determining if the agent is at the destination while ignoring the y-coordinate axis.
        /// </summary>
        /// <param name="point">Where the agent wants to be.</param>
        /// <returns>If the <paramref name="point"/> is withing a range of <see cref="DELTA_TOLERANCE_2D"/> the function returns true. False otherwise.</returns>
        protected virtual bool AtIgnoreY(Vector3 destination, float offset = 0)
        {
            Vector2 fromPosition = new Vector2(_transform.position.x, _transform.position.z);

            Vector2 toPosition = new Vector2(destination.x, destination.z);

            Vector2 offsetVector = (fromPosition - toPosition).normalized;
            // Pulls the goal back toward the agent by offset units; with offset 0 this is the
            // plain XZ distance test against 0.05.
            Vector2 dest = toPosition + offsetVector * offset;

            return Vector2.Distance(fromPosition, dest) < DELTA_TOLERANCE_2D;
        }

        /// <summary>
        /// Moving the agent based on the position passed in, and the state of the object passed in.
        /// When the agent is in a moving state, move with standard ground speed and apply gravity.
        /// When the agent is in a climbing state, move with standard climbing speed and don't apply gravity.
        /// </summary>
        /// <param name="point">Where the agent wants to be.</param>
        /// <param name="speed">The speed the agent should use while moving.</param>
        /// <param name="applyGravity">Whether the agent to respect the force of gravity -- typically should be false when climbing the tree, and true otherwise.</param>
        protected void MoveTowards(Vector3 point, float speed = GROUND_SPEED, bool applyGravity = true)
        {
            LookAt(point);

            Vector3 moveVector = point - _transform.position;
            float clampedSpeed = 0.0f;
            // Speeds are in units per second. When a full step would overshoot, the speed is cut
            // to land exactly on the point; for example, 0.02 units away at 60 fps gives 1.2 units
            // per second instead of 5.85.
            if (speed * Time.deltaTime < moveVector.magnitude)
            {
                clampedSpeed = speed;
            }
            else
            {
                clampedSpeed = moveVector.magnitude / Time.deltaTime;
            }
            moveVector = moveVector.normalized * clampedSpeed;


            if (applyGravity)
            {
                // Handle Gravity
                if (_controller.isGrounded)
                {
                    // Zeroed when grounded, then gravity is added again, so a grounded agent keeps
                    // a small downward push that keeps isGrounded true.
                    _verticalVelocity = 0.0f;
                }
                _verticalVelocity += GRAVITY * Time.deltaTime;
            }
            else
            {
                // Without gravity, the vertical speed comes only from the move direction, which is
                // how the climb rises.
                _verticalVelocity = moveVector.y; // Use the movement's own y axis instead of gravity
            }

            _logger.Debug("VerticalVelocity: " + _verticalVelocity + _controller.isGrounded);

            // Apply vertical velocity
            Vector3 trueMoveVector = new Vector3(moveVector.x, _verticalVelocity, moveVector.z);

            _controller.Move(trueMoveVector * Time.deltaTime);
        }
    }
}
