/*
 * Carries which toggle state was chosen, fixed at construction.
 */
using System;

namespace Lanvania.Mercury
{
    public class TwoStateToggleEventArgs : EventArgs
    {
        public TwoStateToggleEventArgs(ToggleState state)
        {
            State = state;
        }

        public ToggleState State { get; private set; }
    }
}
