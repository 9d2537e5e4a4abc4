// Stand-in for the Unity editor's Gizmos: nothing is drawn; the last sphere drawn is kept.
namespace UnityEngine
{
    public static class Gizmos
    {
        public static Color color;

        public static Vector3 LastSphereCenter { get; private set; }

        public static float LastSphereRadius { get; private set; }

        public static void DrawSphere(Vector3 center, float radius)
        {
            LastSphereCenter = center;
            LastSphereRadius = radius;
        }
    }
}
