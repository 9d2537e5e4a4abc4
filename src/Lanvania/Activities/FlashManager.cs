/*
 * Turns the highlight of registered items on and off every half second from a per-frame updater.
 * For each item it remembers whether the highlight is currently on, so stopping can switch it off.
 */
using System.Collections.Generic;
using System.Linq;
using Lanvania.Interface.Sprites;
using Uniject.Impl;
using UnityEngine;

namespace Lanvania.Activities
{
    /// <summary>
    /// Turns the highlight of flashing sprites on and off, every half second.
    /// </summary>
    public class FlashManager
    {
        public const float Interval = 0.5f;
        private readonly Dictionary<IHighlightable, bool> _flashing = new Dictionary<IHighlightable, bool>();
        private float _elapsed;

        public FlashManager()
        {
            FrameUpdater.Create("FlashManager", Update);
        }

        public void StartFlashing(IHighlightable highlightable)
        {
            if (_flashing.ContainsKey(highlightable)) return;
            // The value is true while the highlight is on; a new item starts lit.
            _flashing[highlightable] = true;
            highlightable._Highlight();
        }

        /// <summary>Leaves the sprite as it was before flashing.</summary>
        public void StopFlashing(IHighlightable highlightable)
        {
            bool lit;
            if (!_flashing.TryGetValue(highlightable, out lit)) return;
            _flashing.Remove(highlightable);
            // An item is unhighlighted only if it was last left lit, so stopping during an off
            // phase makes no extra call.
            if (lit) highlightable._Unhighlight();
        }

        private void Update()
        {
            _elapsed += Time.deltaTime;
            if (_elapsed < Interval) return;
            // The remainder carries over to the next interval. The key list is copied because the
            // loop writes to the dictionary.
            _elapsed -= Interval;
            foreach (var highlightable in _flashing.Keys.ToList())
            {
                var lit = !_flashing[highlightable];
                _flashing[highlightable] = lit;
                if (lit) highlightable._Highlight();
                else highlightable._Unhighlight();
            }
        }
    }
}
