/*
 * Event arguments carrying one float, fixed at construction and read-only afterwards.
 */
using System;

namespace Lanvania.Mercury
{
    public class FloatEventArgs : EventArgs
    {
        public FloatEventArgs(float value)
        {
            Value = value;
        }

        public float Value { get; private set; }
    }
}
