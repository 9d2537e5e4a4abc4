using Lanvania.Interface.Framework;
using UnityEngine;

namespace Lanvania.Mercury
{
    /// <summary>
    /// Moves a character through its CharacterController: runs on the ground with gravity, or climbs without it.
    /// </summary>
    public abstract class CharacterMover : ICharacterMover
    {
        private const float GRAVITY = -20.0f;
        private const float DELTA_TOLERANCE_2D = 0.05f;
        private const float DELTA_TOLERANCE = 0.3f;
        private const float ROTATION_SPEED = 0.5f;
        private const float GROUND_SPEED = 5.85f;
        /// <summary>
        /// Degrees a second; one frame's turn stays under the 10 degrees that count as facing.
        /// </summary>
        private const float TURN_SPEED = 180.0f;

        /// <summary>
        /// Vertical velocity is kept between moves because gravity builds up over several frames.
        /// </summary>
        private float _verticalVelocity;
        protected ILogger _logger;
        protected CharacterController _controller;
        protected Transform _transform;

        protected CharacterMover(ILogger logger, CharacterController controller, Transform transform)
        {
            _logger = logger;
            _controller = controller;
            _transform = transform;
        }

        public Transform Transform
        {
            get { return _transform; }
        }

        public Vector3 Velocity
        {
            get { return _controller.velocity; }
        }

        protected virtual bool IsGrounded()
        {
            return _controller.isGrounded;
        }

        /// <summary>
        /// Whether the bottom of the controller's capsule is within <see cref="DELTA_TOLERANCE"/> of the point.
        /// </summary>
        public bool At(Vector3 point)
        {
            Vector3 bottom = _transform.position + _controller.center - Vector3.up * _controller.height / 2;

            return (point - bottom).magnitude < DELTA_TOLERANCE;
        }

        public bool AtIgnoreY(Vector3 destination, float offset)
        {
            Vector2 fromPosition = new Vector2(_transform.position.x, _transform.position.z);

            Vector2 toPosition = new Vector2(destination.x, destination.z);

            Vector2 offsetVector = (fromPosition - toPosition).normalized;
            // The goal is pulled back toward the agent by offset units.
            Vector2 dest = toPosition + offsetVector * offset;

            return Vector2.Distance(fromPosition, dest) < DELTA_TOLERANCE_2D;
        }

        public void MoveTowards(Vector3 point, float speed = GROUND_SPEED, bool applyGravity = true)
        {
            LookAt(point);

            Vector3 moveVector = point - _transform.position;
            float clampedSpeed = 0.0f;
            // When a full step would overshoot, the speed is cut to land exactly on the point.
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
                if (IsGrounded())
                {
                    _verticalVelocity = 0.0f;
                }
                _verticalVelocity += GRAVITY * Time.deltaTime;
            }
            else
            {
                // Without gravity, the vertical speed comes only from the move direction, which is how a climb rises.
                _verticalVelocity = moveVector.y;
            }

            _logger.Debug("VerticalVelocity: " + _verticalVelocity + IsGrounded());

            Vector3 trueMoveVector = new Vector3(moveVector.x, _verticalVelocity, moveVector.z);

            _controller.Move(trueMoveVector * Time.deltaTime);
        }

        public float AngleBetween(Vector3 target)
        {
            Vector3 forward = new Vector3(_transform.forward.x, 0f, _transform.forward.z);
            Vector3 toTarget = new Vector3(target.x - _transform.position.x, 0f, target.z - _transform.position.z);
            float angle = Vector3.Angle(forward, toTarget);
            // Targets on the right get the angles above 180.
            if (Vector3.Cross(forward, toTarget).y > 0f)
            {
                angle = 360f - angle;
            }
            return angle;
        }

        public void TurnTowards(Vector3 target)
        {
            float step = TURN_SPEED * Time.deltaTime;
            _transform.Rotate(0f, AngleBetween(target) < 180f ? -step : step, 0f);
        }

        /// <summary>
        /// Turns the character part of the way to face the point, ignoring its height.
        /// </summary>
        private void LookAt(Vector3 point)
        {
            Vector3 position = new Vector3(point.x, _transform.forward.y + _transform.position.y, point.z);

            Vector3 lookTarget = Vector3.Lerp(_transform.position + _transform.forward, position, ROTATION_SPEED);

            _transform.LookAt(lookTarget);
        }
    }
}
