/*
 * Holds an item's position, rotation and scale, plus the ground point found beneath that position
 * by a shared utility lookup, all in read-only fields. It can be built from a live transform, a
 * bare position or a serialized form with separate x, y and z fields. Each constructor computes
 * the ground point once, and because the values are structs, later moves of a source transform do
 * not change them.
 */
using Lanvania.Mercury.Utility;
using UnityEngine;

namespace Lanvania.Mercury.JungleHabitat
{
    public class Placement : IPlacement
    {
        private readonly Vector3 _position;
        private readonly Quaternion _rotation;
        private readonly Vector3 _scale;
        private readonly Vector3 _groundPoint;

        /// <summary>
        /// Copies world position and rotation from the transform, but its local scale.
        /// </summary>
        public Placement(Transform transform)
        {
            _position = transform.position;
            _rotation = transform.rotation;
            _scale = transform.localScale;
            _groundPoint = Utilities.GetGroundPositionBeneath(transform.position);
        }

        /// <summary>
        /// A bare position gets identity rotation and unit scale.
        /// </summary>
        public Placement(Vector3 position)
        {
            _position = position;
            _rotation = Quaternion.Euler(Vector3.zero);
            _scale = Vector3.one;
            _groundPoint = Utilities.GetGroundPositionBeneath(position);
        }

        public Placement(PlacementSerializable placementSerializable)
        {
            _position = new Vector3(placementSerializable.PositionX, placementSerializable.PositionY, placementSerializable.PositionZ);
            // The serialized rotation fields are read as Euler angles in degrees, as
            // Quaternion.Euler expects. The ground point is then found beneath the rebuilt
            // position.
            _rotation = Quaternion.Euler(placementSerializable.RotationX, placementSerializable.RotationY, placementSerializable.RotationZ);
            _scale = new Vector3(placementSerializable.ScaleX, placementSerializable.ScaleY, placementSerializable.ScaleZ);
            _groundPoint = Utilities.GetGroundPositionBeneath(_position);
        }

        public Vector3 Position
        {
            get { return _position; }
        }

        public Quaternion Rotation
        {
            get { return _rotation; }
        }

        public Vector3 Scale
        {
            get { return _scale; }
        }

        public Vector3 GroundPosition
        {
            get { return _groundPoint; }
        }
    }
}
