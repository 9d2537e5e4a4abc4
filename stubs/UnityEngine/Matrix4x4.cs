// Stand-in for the Unity engine's Matrix4x4 (16 values, column-major, read by index) and a camera's projection matrix.
namespace UnityEngine
{
    public struct Matrix4x4
    {
        private float[] _values;

        public float this[int index]
        {
            get { return _values == null ? 0f : _values[index]; }
            set
            {
                if (_values == null) _values = new float[16];
                _values[index] = value;
            }
        }
    }

    public partial class Camera
    {
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        private Matrix4x4? _projectionMatrix;

        /// <summary>The perspective of the field of view and screen aspect, unless one was set.</summary>
        public Matrix4x4 projectionMatrix
        {
            get
            {
                if (_projectionMatrix.HasValue) return _projectionMatrix.Value;
                float f = 1f / Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad), n = nearClipPlane, r = farClipPlane;
                var m = new Matrix4x4();
                m[0] = f * Screen.height / Screen.width;
                m[5] = f;
                m[10] = -(r + n) / (r - n);
                m[11] = -1f;
                m[14] = -2f * r * n / (r - n);
                return m;
            }
            set { _projectionMatrix = value; }
        }
    }
}
