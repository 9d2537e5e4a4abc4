namespace Lanvania.Mercury.JungleHabitat
{
    /// <summary>
    /// A placement as saved: position, rotation (Euler degrees) and scale.
    /// </summary>
    public class PlacementSerializable
    {
        public float PositionX;
        public float PositionY;
        public float PositionZ;
        public float RotationX;
        public float RotationY;
        public float RotationZ;
        public float ScaleX;
        public float ScaleY;
        public float ScaleZ;
    }
}
