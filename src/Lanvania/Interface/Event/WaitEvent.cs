namespace Lanvania.Interface.Event
{
    /// <summary>
    /// Something the state manager waits for; complete once its condition holds.
    /// </summary>
    public abstract class WaitEvent
    {
        public abstract bool IsComplete { get; }
    }
}
