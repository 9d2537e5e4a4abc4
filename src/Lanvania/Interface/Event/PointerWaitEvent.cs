using Lanvania.Activities.Sprites;

namespace Lanvania.Interface.Event
{
    /// <summary>
    /// Complete once the pointer has stopped playing (a paused pointer has not).
    /// </summary>
    public class PointerWaitEvent : WaitEvent
    {
        private readonly Pointer _pointer;

        public PointerWaitEvent(Pointer pointer)
        {
            _pointer = pointer;
        }

        public override bool IsComplete
        {
            get { return !_pointer.IsPaused && !_pointer.IsPlaying; }
        }
    }
}
