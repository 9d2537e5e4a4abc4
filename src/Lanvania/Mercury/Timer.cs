using System;
using UnityEngine;

namespace Lanvania.Mercury
{
    /// <summary>
    /// Calls back after its interval, again every interval when repeating. A pauseable timer counts game
    /// time, which stops while the game is paused (time scale 0); disposing it removes it.
    /// </summary>
    public class Timer : MonoBehaviour, ITimer
    {
        private Action _callback;
        private float _interval;
        private bool _repeat;
        private bool _pauseable;
        private float _elapsed;

        public void Begin(Action callback, float interval, bool repeat, bool pauseable)
        {
            _callback = callback;
            _interval = interval;
            _repeat = repeat;
            _pauseable = pauseable;
            _elapsed = 0f;
        }

        private void Update()
        {
            if (_callback == null) return;
            _elapsed += _pauseable ? Time.deltaTime : Time.unscaledDeltaTime;
            if (_elapsed < _interval) return;
            _elapsed -= _interval;
            var callback = _callback;
            if (!_repeat) Dispose();
            callback();
        }

        public void Dispose()
        {
            _callback = null;
            Destroy(gameObject);
        }
    }
}
