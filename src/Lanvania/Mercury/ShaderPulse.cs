/*
 * A hook receiver that pulses colour brightness. It takes the renderers' materials and their
 * starting colours at construction, and after Play it scales each colour's RGB every Update by a
 * cosine between 0.5 and 1.0 with a one-second period, leaving alpha alone. Dispose only stops the
 * pulse, leaving each colour at whatever brightness it last had.
 */
using System;
using System.Linq;
using UnityEngine;

namespace Lanvania.Mercury
{
    /// <summary>
    /// Pulses the brightness of the renderers' materials, once a second, while playing.
    /// </summary>
    public class ShaderPulse : IMonoBehaviourHookReceiver, IDisposable
    {
        private readonly Material[] _materials;
        private readonly Color[] _colors;
        private bool _playing;
        private float _time;

        public ShaderPulse(Renderer[] renderers)
        {
            // Renderer.material returns the renderer's own material instance. Null materials are
            // dropped before the colours are read, so both arrays stay index-aligned.
            _materials = renderers.Select(r => r.material).Where(m => m != null).ToArray();
            _colors = _materials.Select(m => m.color).ToArray();
        }

        public void Play()
        {
            _playing = true;
        }

        public void Update()
        {
            if (!_playing)
            {
                return;
            }
            _time += Time.deltaTime;
            // At _time 0 the brightness is 1.0, at 0.25 s it is 0.75, at 0.5 s it is 0.5, and at 1
            // s it is 1.0 again.
            float brightness = 0.75f + 0.25f * Mathf.Cos(_time * 2f * Mathf.PI);
            for (int i = 0; i < _materials.Length; i++)
            {
                // Each frame scales the stored starting colour rather than the current one, so
                // repeated frames never compound the darkening.
                _materials[i].color = new Color(_colors[i].r * brightness, _colors[i].g * brightness, _colors[i].b * brightness, _colors[i].a);
            }
        }

        public void Dispose()
        {
            _playing = false;
        }

        public void OnClick() { }
        public void OnPress() { }
        public void OnRelease() { }
        public void OnMouseDrag() { }
        public void OnTriggerEnter(Collider other) { }
        public void OnTriggerExit(Collider other) { }
        public void OnTriggerStay(Collider other) { }
        public void OnCollisionEnter(Collision collision) { }
        public void OnCollisionExit(Collision collision) { }
        public void OnCollisionStay(Collision collision) { }
        public void OnDrawGizmosSelected() { }
    }
}
