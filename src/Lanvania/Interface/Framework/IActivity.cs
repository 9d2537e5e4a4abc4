using System;

namespace Lanvania.Interface.Framework
{
    /// <summary>
    /// The activity the orchestrator runs; it reports its end with what should follow it.
    /// </summary>
    public interface IActivity
    {
        event EventHandler<ActivityEndedEventArgs> Ended;

        string Name { get; }

        void Start();
    }
}
