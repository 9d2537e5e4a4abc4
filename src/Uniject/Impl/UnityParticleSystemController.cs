using Lanvania.Interface.Sprites;
using UnityEngine;

namespace Uniject.Impl
{
    /// <summary>
    /// An emitter of the named particle effect; it counts the particles it has emitted while playing.
    /// </summary>
    public class UnityParticleSystemController : UnitySpriteController, IParticleSystemController
    {
        /// <summary>Particles emitted a second while playing.</summary>
        public const float Rate = 30f;
        private float _emitted;

        public bool IsPlaying { get; private set; }

        public int ParticlesEmitted
        {
            get { return (int)_emitted; }
        }

        public double ActualWidth
        {
            get { return Width; }
        }

        public double ActualHeight
        {
            get { return Height; }
        }

        public void Play()
        {
            IsPlaying = true;
        }

        public void Stop()
        {
            IsPlaying = false;
        }

        public void Update()
        {
            if (IsPlaying) _emitted += Rate * Time.deltaTime;
        }
    }
}
