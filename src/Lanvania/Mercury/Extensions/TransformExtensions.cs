using UnityEngine;

namespace Lanvania.Mercury.Extensions
{
    public static class TransformExtensions
    {
        /// <summary>Puts the transform under the parent, keeping its local position, rotation and scale.</summary>
        public static void ParentTo(this Transform transform, Transform parent)
        {
            transform.SetParent(parent, false);
        }

        /// <summary>Puts the transform where the source is: under its parent, at its local position, rotation and scale.</summary>
        public static void Copy(this Transform transform, Transform source)
        {
            transform.SetParent(source.parent, false);
            transform.localPosition = source.localPosition;
            transform.localRotation = source.localRotation;
            transform.localScale = source.localScale;
        }
    }
}
