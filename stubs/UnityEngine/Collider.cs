// Stand-in for the Unity engine's colliders. There is no physics engine: a CharacterController moves its transform
// by each motion and stops on the ground, the plane y = 0, where it is grounded. A Rigidbody keeps its settings only.
// Collisions reach the game as calls the host or a test makes.
namespace UnityEngine
{
    public partial class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public partial class CharacterController : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public bool isGrounded { get; private set; }

        /// <summary>The speed of the last move.</summary>
        public Vector3 velocity { get; private set; }

        public void Move(Vector3 motion)
        {
            var start = transform.position;
            var end = start + motion;
            // The bottom of the capsule rests on the ground.
            float lowest = height / 2f - center.y;
            isGrounded = end.y <= lowest;
            if (isGrounded) end.y = lowest;
            transform.position = end;
            velocity = Time.deltaTime > 0f ? (end - start) / Time.deltaTime : Vector3.zero;
        }
    }

    public class Collision
    {
    }

    public partial class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
    }
}
