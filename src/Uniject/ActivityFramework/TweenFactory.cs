using System;
using System.Collections.Generic;
using Assets.Source.Framework.Tweens;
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
    }
}
