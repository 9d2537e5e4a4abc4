using System;

namespace Lanvania.Common
{
    /// <summary>
    /// A press of the pointer at a point of the activity space.
    /// </summary>
    public class PressEventArgs : EventArgs
    {
        public Point Point { get; set; }
    }
}
