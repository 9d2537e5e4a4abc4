/*
 * Shows the clock time as a row of digit graphics 16 units apart, and rebuilds every digit on each
 * tick of an activity timer. Each tick adds a second, or takes one away when counting down. The
 * shown time is its absolute value, so a countdown from zero reads 00:01, 00:02 and so on. Dispose
 * stops the timer and removes the digits.
 */
using System;
using System.Collections.Generic;
using Lanvania.Common;
using Lanvania.Common.Api;
using Lanvania.Interface.Factory;
using Lanvania.Interface.Media;
using Lanvania.Interface.Sprites;
using Lanvania.Mercury;

namespace Lanvania.Activities.Sprites
{
    /// <summary>
    /// A clock of digit graphics ("Clock_0" ... "Clock_9", "Clock_Colon") that counts the activity's seconds, up from
    /// zero or down, with or without hours. It runs from when it is made, stopping while the game is paused.
    /// </summary>
    public class GraphicalClock : IGraphicalClock, IDisposable
    {
        private const int DigitWidth = 16;
        private readonly IMediaSet _mediaSet;
        private readonly GraphicFactory _graphicFactory;
        private readonly bool _countUp;
        private readonly bool _showHours;
        private readonly int _zIndex;
        private readonly List<IGraphic> _digits = new List<IGraphic>();
        private readonly ITimer _timer;

        public GraphicalClock(IMediaSet mediaSet, GraphicFactory graphicFactory, IActivityTimerFactory activityTimerFactory, bool countUp, bool showHours,
                              int zIndex)
        {
            _mediaSet = mediaSet;
            _graphicFactory = graphicFactory;
            _countUp = countUp;
            _showHours = showHours;
            _zIndex = zIndex;
            // The first display, 00:00 (or 0:00:00 with hours), is built before the timer exists.
            Show();
            _timer = activityTimerFactory.Create(Tick, 1, true);
        }

        public TimeSpan Time { get; private set; }

        private void Tick()
        {
            Time = Time.Add(TimeSpan.FromSeconds(_countUp ? 1 : -1));
            Show();
        }

        private void Show()
        {
            foreach (var digit in _digits) digit.Dispose();
            _digits.Clear();
            var time = Time.Duration();
            // 75 s gives "01:15", and 3725 s with hours gives "1:02:05". Minutes past 99 widen the
            // row: 6000 s gives "100:00".
            var text = _showHours ? string.Format("{0}:{1:00}:{2:00}", (int)time.TotalHours, time.Minutes, time.Seconds)
                                  : string.Format("{0:00}:{1:00}", (int)time.TotalMinutes, time.Seconds);
            for (int i = 0; i < text.Length; i++)
            {
                // Each character picks its graphic: '1' gives "Clock_1" and ':' gives
                // "Clock_Colon".
                var digit = _graphicFactory.Create(_mediaSet, "Clock_" + (text[i] == ':' ? "Colon" : text[i].ToString()));
                digit.Location = new Point(i * DigitWidth, 0);
                digit.ZIndex = _zIndex;
                _digits.Add(digit);
            }
        }

        public void Dispose()
        {
            _timer.Dispose();
            foreach (var digit in _digits) digit.Dispose();
        }
    }
}
