using UnityEngine;

namespace Lanvania.Mercury
{
    /// <summary>
    /// Moves and turns a character.
    /// </summary>
    public interface ICharacterMover
    {
        Transform Transform { get; }

        Vector3 Velocity { get; }

        /// <summary>
        /// Whether the bottom of the character is at the point.
        /// </summary>
        bool At(Vector3 point);

        /// <summary>
        /// Whether the character is at the destination, pulled back by the offset, ignoring height.
        /// </summary>
        bool AtIgnoreY(Vector3 destination, float offset);

        /// <summary>
        /// Moves one frame's step towards the point, facing it.
        /// </summary>
        void MoveTowards(Vector3 point, float speed = 5.85f, bool applyGravity = true);

        /// <summary>
        /// The angle in degrees from the character's facing to the target: up to 180 on its left, above 180 on its right.
        /// </summary>
        float AngleBetween(Vector3 target);

        /// <summary>
        /// Turns one frame's step towards the target.
        /// </summary>
        void TurnTowards(Vector3 target);
    }
}
