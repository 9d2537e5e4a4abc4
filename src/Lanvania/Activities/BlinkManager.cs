/*
 * Toggles the visibility of every registered sprite once per interval, driven by a per-frame
 * updater that the constructor creates.
 */
using System.Collections.Generic;
using System.Linq;
using Lanvania.Interface.Manager;
using Lanvania.Interface.Sprites;
using Uniject.Impl;
using UnityEngine;

namespace Lanvania.Activities
{
    /// <summary>
    /// Hides and shows blinking sprites, every half second.
    /// </summary>
    public class BlinkManager : IBlinkManager
    {
        public const float Interval = 0.5f;
        private readonly List<ISprite> _blinking = new List<ISprite>();
        private float _elapsed;

        public BlinkManager()
        {
            FrameUpdater.Create("BlinkManager", Update);
        }

        public void StartBlinking(ISprite sprite)
        {
            // Adding a sprite twice has no effect, so each sprite is toggled only once per
            // interval.
            if (!_blinking.Contains(sprite)) _blinking.Add(sprite);
        }

        /// <summary>Leaves the sprite visible.</summary>
        public void StopBlinking(ISprite sprite)
        {
            if (_blinking.Remove(sprite)) sprite.Visible = true;
        }

        private void Update()
        {
            _elapsed += Time.deltaTime;
            if (_elapsed < Interval) return;
            // Subtracting the interval instead of resetting to zero carries the remainder over, so
            // a 0.6 second frame leaves 0.1 toward the next toggle; at most one toggle happens per
            // frame.
            _elapsed -= Interval;
            foreach (var sprite in _blinking.ToList())
            {
                sprite.Visible = !sprite.Visible;
            }
        }
    }
}
