/*
 * Lets the state manager wait until a drawable rectangle reports its points connected.
 */
using Lanvania.Activities.Sprites;

namespace Lanvania.Interface.Event
{
    /// <summary>
    /// Complete once the drawing connects its points.
    /// </summary>
    public class DrawingWaitEvent : WaitEvent
    {
        private readonly DrawableRectangle _drawable;

        public DrawingWaitEvent(DrawableRectangle drawable)
        {
            _drawable = drawable;
        }

        public override bool IsComplete
        {
            // Reads the drawable's flag on every check, so completion follows its current state.
            get { return _drawable.PointsConnected; }
        }
    }
}
