using System;
using UnityEngine;

namespace Lanvania.Mercury
{
    /// <summary>
    /// Creates each <see cref="Timer"/> on its own object in the scene.
    /// </summary>
    public class TimerFactory : ITimerFactory
    {
        public ITimer Create(Action callback, float interval, bool repeat, bool pauseable)
        {
            var timer = new GameObject("Timer").AddComponent<Timer>();
            timer.Begin(callback, interval, repeat, pauseable);
            return timer;
        }
    }
}
