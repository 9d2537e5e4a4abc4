/*
 * Drives one value from start to end over a fixed duration. Each Advance adds elapsed seconds,
 * turns them into progress between 0 and 1, and passes the eased progress to the apply callback.
 * Stop ends the tween without a final apply and without raising Completed.
 */
using System;
using Lanvania.Common.Extensions;
using Lanvania.Interface.Tween;

namespace Assets.Source.Framework.Tweens
{
    /// <summary>
    /// A value changing over its duration: each advance applies the eased progress, and the end raises Completed.
    /// </summary>
    public class Tween : ITween
    {
        private readonly float _duration;
        private readonly Action<double> _apply;
        private readonly Func<double, double> _ease;
        private float _elapsed;

        internal Tween(float duration, Action<double> apply, Func<double, double> ease)
        {
            _duration = duration;
            _apply = apply;
            _ease = ease;
        }

        public event EventHandler Completed;
        public bool IsComplete { get; private set; }

        internal void Advance(float seconds)
        {
            if (IsComplete) return;
            _elapsed += seconds;
            // A duration of zero or less finishes on the first advance. Otherwise progress is
            // clamped at 1; for example, 0.3 seconds into a 1.2 second tween gives t = 0.25.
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
