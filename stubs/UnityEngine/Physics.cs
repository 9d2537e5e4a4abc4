// Stand-in for the Unity engine's ray casts: there is no physics engine; a ray is tested against the enabled colliders
// of active objects on the masked layers, each taken as the box its transform spans (position, scale, no rotation).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, float maxDistance, int layerMask)
        {
            return RaycastAll(ray, maxDistance, layerMask).Length > 0;
        }

        /// <summary>The nearest hit.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            var hits = RaycastAll(ray, maxDistance, layerMask).OrderBy(h => h.distance).ToArray();
            hitInfo = hits.FirstOrDefault();
            return hits.Length > 0;
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
        {
            var hits = new List<RaycastHit>();
            foreach (var go in PlayerLoop.AllGameObjects())
            {
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
                foreach (var collider in go.GetComponents<Collider>())
                {
                    float distance;
                    if (collider.enabled && HitsBox(ray, go.transform.position, go.transform.lossyScale, out distance) && distance <= maxDistance)
                    {
                        hits.Add(new RaycastHit { point = ray.origin + ray.direction * distance, distance = distance, collider = collider });
                    }
                }
            }
            return hits.ToArray();
        }

        private static bool HitsBox(Ray ray, Vector3 center, Vector3 size, out float distance)
        {
            float near = 0f, far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float min = center[i] - Mathf.Abs(size[i]) / 2f, max = center[i] + Mathf.Abs(size[i]) / 2f;
                if (Mathf.Abs(ray.direction[i]) < 1e-8f)
                {
                    if (ray.origin[i] < min || ray.origin[i] > max) { distance = 0f; return false; }
                    continue;
                }
                float t1 = (min - ray.origin[i]) / ray.direction[i], t2 = (max - ray.origin[i]) / ray.direction[i];
                near = Mathf.Max(near, Mathf.Min(t1, t2));
                far = Mathf.Min(far, Mathf.Max(t1, t2));
            }
            // A ray whose origin lies inside a box is reported as a hit at distance 0 here, while
            // Unity's ray casts skip colliders that contain the origin.
            distance = near;
            return near <= far;
        }
    }
}
