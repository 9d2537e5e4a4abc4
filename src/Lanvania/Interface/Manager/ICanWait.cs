using Lanvania.Interface.Event;

namespace Lanvania.Interface.Manager
{
    public interface ICanWait
    {
        /// <summary>Holds the activity's progress until the event completes.</summary>
        void WaitFor(WaitEvent waitEvent);
        bool IsWaiting { get; }
    }
}
