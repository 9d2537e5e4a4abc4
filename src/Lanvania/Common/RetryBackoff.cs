using System;

namespace Lanvania.Common
{
    /// <summary>
    /// The wait before a retry: grows geometrically from the start period to the end period over the given
    /// number of steps.
    /// </summary>
    public class RetryBackoff
    {
        private readonly double _startMs;
        private readonly int _steps;
        private readonly int _endMs;
        private readonly int _step;

        public RetryBackoff(double startMs, int steps, int endMs, int step)
        {
            _startMs = Math.Max(startMs, 1);
            _steps = steps;
            _endMs = endMs;
            _step = Math.Min(Math.Max(step, 0), steps);
        }

        /// <summary>The wait in milliseconds for the current step.</summary>
        public double Next
        {
            get { return _startMs * Math.Pow(_endMs / _startMs, (double)_step / _steps); }
        }
    }
}
