/*
 * Wraps the Let's Go press so that handlers can reach the original PressEventArgs, which is set
 * once at construction.
 */
using System;
using Lanvania.Common;

namespace Lanvania.Interface.Event
{
    /// <summary>
    /// The Let's Go button's press.
    /// </summary>
    public class LetsGoButtonPressedEventArgs : EventArgs
    {
        public LetsGoButtonPressedEventArgs(PressEventArgs pressEventArgs)
        {
            PressEventArgs = pressEventArgs;
        }

        public PressEventArgs PressEventArgs { get; private set; }
    }
}
