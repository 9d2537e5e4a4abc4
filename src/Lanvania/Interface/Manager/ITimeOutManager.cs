using System;

namespace Lanvania.Interface.Manager
{
    /// <summary>
    /// Reports each time the time-out period passes.
    /// </summary>
    public interface ITimeOutManager
    {
        event EventHandler TimedOut;
    }
}
