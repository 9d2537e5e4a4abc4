using Lanvania.Interface.Primitives;
using UnityEngine;
using Zenject;

namespace Lanvania.Mercury
{
    /// <summary>
    /// An object the player turns about its up axis by dragging the mouse sideways over it.
    /// </summary>
    public class Spinnable : MonoBehaviour, ISpinnable
    {
        public float DegreesPerPixel = 0.5f;

        [Inject] private IInput _input;

        private Quaternion _startRotation;
        private float _lastMouseX;

        public void Start()
        {
            _startRotation = transform.localRotation;
        }

        public void Update()
        {
            float mouseX = _input.MousePosition.x;
            if (_input.GetMouseButton(0) && !_input.GetMouseButtonDown(0))
            {
                transform.Rotate(0f, (_lastMouseX - mouseX) * DegreesPerPixel, 0f);
            }
            _lastMouseX = mouseX;
        }

        public void Reset()
        {
            transform.localRotation = _startRotation;
        }
    }
}
