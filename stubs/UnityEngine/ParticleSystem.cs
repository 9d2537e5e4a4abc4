// Stand-in for the Unity engine's ParticleSystem (Shuriken). Nothing is drawn; it keeps the play state over game time:
// a system plays from its creation (play on awake) for its duration (for ever when looping), emits while emission is on,
// and stays alive until its last emitted particles have lived their start lifetime.
using System;
using System.Linq;

namespace UnityEngine
{
    public sealed partial class ParticleSystem : Component
    {
        /// <summary>The main module's settings, set by the scene as the prefab would.</summary>
        public float duration = 5f;
        public bool loop = true;
        public float startLifetime = 5f;

        private float _playTime = Time.time;
        private float _stopTime = float.PositiveInfinity;
        private float _emissionOffTime = float.NaN;

        internal override void ResetForClone(GameObject go)
        {
            base.ResetForClone(go);
            _playTime = Time.time;
            _stopTime = float.PositiveInfinity;
        }

        private float PlayEnd
        {
            get { return Math.Min(_stopTime, loop ? float.PositiveInfinity : _playTime + duration); }
        }

        private bool Playing
        {
            get { return !float.IsNaN(_playTime) && Time.time < PlayEnd; }
        }

        public bool enableEmission
        {
            get { return float.IsNaN(_emissionOffTime); }
            set { _emissionOffTime = value ? float.NaN : (enableEmission ? Time.time : _emissionOffTime); }
        }

        private ParticleSystem[] Family(bool withChildren)
        {
            return withChildren ? gameObject.GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }

        public void Play(bool withChildren = true)
        {
            foreach (var ps in Family(withChildren).Where(p => !p.Playing))
            {
                ps._playTime = Time.time;
                ps._stopTime = float.PositiveInfinity;
            }
        }

        /// <summary>Stops emitting; the particles already out live on.</summary>
        public void Stop(bool withChildren = true)
        {
            foreach (var ps in Family(withChildren).Where(p => p.Playing))
            {
                ps._stopTime = Time.time;
            }
        }

        /// <summary>True while the system plays or a particle it emitted still lives.</summary>
        public bool IsAlive(bool withChildren = true)
        {
            return Family(withChildren).Any(ps => ps.Playing || Time.time < ps.LastEmission + ps.startLifetime);
        }

        private float LastEmission
        {
            get
            {
                if (float.IsNaN(_playTime)) return float.NaN;
                var last = Math.Min(Math.Min(PlayEnd, Time.time), enableEmission ? float.PositiveInfinity : _emissionOffTime);
                return last < _playTime ? float.NaN : last;
            }
        }
    }
}
