using System;

namespace Lanvania.Interface.Framework
{
    /// <summary>
    /// Runs an action on the main thread after a delay.
    /// </summary>
    public interface IDelayHandler
    {
        void EnqueueAction(Action action, float delaySeconds);
    }
}
