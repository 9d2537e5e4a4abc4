using UnityEngine;

namespace Uniject
{
    /// <summary>
    /// <see cref="ICamera"/> over an engine camera.
    /// </summary>
    public class UnityCamera : ICamera
    {
        private readonly Camera _camera;

        public UnityCamera(Camera camera)
        {
            _camera = camera;
        }
    }
}
