using System;
using System.Collections.Generic;
using Lanvania.Common.Extensions;
using Lanvania.Interface.Tween;
using Uniject.Impl;
using UnityEngine;

namespace Uniject.ActivityFramework
{
    /// <summary>
    /// Builds tweens and advances the running ones every frame.
    /// </summary>
    public class TweenFactory
    {
        private readonly List<Tween> _running = new List<Tween>();

        public TweenFactory()
        {
            FrameUpdater.Create("Tweens", Advance);
        }

        /// <summary>
        /// Calls apply with a progress from 0 to 1 over the duration, eased by ease (linear when null).
        /// </summary>
        public ITween Create(float milliseconds, Action<double> apply, Func<double, double> ease = null)
        {
            var tween = new Tween(milliseconds / 1000f, apply, ease ?? (t => t));
            _running.Add(tween);
            return tween;
        }

        /// <summary>Eases out past the end and settles back, as a bounce in.</summary>
        public static double Overshoot(double t)
        {
            const double s = 1.70158;
            t -= 1;
            return t * t * ((s + 1) * t + s) + 1;
        }

        private void Advance()
        {
            foreach (var tween in _running.ToArray())
            {
                tween.Advance(Time.deltaTime);
                if (tween.IsComplete) _running.Remove(tween);
            }
        }

        private class Tween : ITween
        {
            private readonly float _duration;
            private readonly Action<double> _apply;
            private readonly Func<double, double> _ease;
            private float _elapsed;

            public Tween(float duration, Action<double> apply, Func<double, double> ease)
            {
                _duration = duration;
                _apply = apply;
                _ease = ease;
            }

            public event EventHandler Completed;
            public bool IsComplete { get; private set; }

            public void Advance(float seconds)
            {
                if (IsComplete) return;
                _elapsed += seconds;
                var t = _duration <= 0 ? 1 : Math.Min(1.0, _elapsed / _duration);
                _apply(t >= 1 ? 1 : _ease(t));
                if (t >= 1)
                {
                    IsComplete = true;
                    Completed.RaiseEvent(this, EventArgs.Empty);
                }
            }

            public void Stop()
            {
                IsComplete = true;
            }
        }
    }
}
