/*
 * Animates a camera's projection matrix toward a target by blending each of its sixteen elements
 * linearly over a duration. Each blend starts from whatever matrix the camera currently has.
 */
using System.Collections;
using UnityEngine;

namespace Lanvania.Mercury
{

    /// <summary>
    ///     Component that uses an intermediate LERP'ed matrix for projection matrices blends
    /// </summary>
    [RequireComponent(typeof (Camera))]
    public class MatrixBlender : MonoBehaviour
    {
        /// <summary>
        /// Interpolation is element by element: time 0 yields from and time 1 yields to. Mathf.Lerp
        /// clamps time to that range.
        /// </summary>
        public static Matrix4x4 MatrixLerp(Matrix4x4 from, Matrix4x4 to, float time)
        {
            var res = new Matrix4x4();
            for (var i = 0; i < 16; i++)
                res[i] = Mathf.Lerp(from[i], to[i], time);
            return res;
        }

        private IEnumerator LerpFromTo(Matrix4x4 src, Matrix4x4 dest, float duration)
        {
            var startTime = Time.time;
            while (Time.time - startTime < duration)
            {
                GetComponent<Camera>().projectionMatrix = MatrixLerp(src, dest, (Time.time - startTime) / duration);
                yield return 1;
            }
            // Assigning dest after the loop makes the blend end exactly on the target, since the
            // last loop step stays below a fraction of 1. A zero duration jumps straight to dest.
            GetComponent<Camera>().projectionMatrix = dest;
        }

        public Coroutine BlendToMatrix(Matrix4x4 targetMatrix, float duration)
        {
            // Cancels any earlier blend so that two coroutines don't fight over the matrix.
            StopAllCoroutines();
            return StartCoroutine(LerpFromTo(GetComponent<Camera>().projectionMatrix, targetMatrix, duration));
        }
    }
}
