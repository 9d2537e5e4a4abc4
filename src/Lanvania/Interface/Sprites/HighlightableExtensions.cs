/*
 * Wraps IHighlightable so each state change happens only once: the flag is checked, then set, then
 * the raw highlight or flash-manager call is made.
 */
namespace Lanvania.Interface.Sprites
{
    public static class HighlightableExtensions
    {
        public static void Highlight(this IHighlightable highlightable)
        {
            if (highlightable.IsHighlighted) return;
            // The flag is set before _Highlight runs, so a nested Highlight call made from it
            // returns at once.
            highlightable.IsHighlighted = true;
            highlightable._Highlight();
        }

        public static void Unhighlight(this IHighlightable highlightable)
        {
            if (!highlightable.IsHighlighted) return;
            highlightable.IsHighlighted = false;
            highlightable._Unhighlight();
        }

        public static void StartFlashing(this IHighlightable highlightable)
        {
            // Repeated StartFlashing calls add the sprite to the flash manager only once.
            if (highlightable.IsFlashing) return;
            highlightable.IsFlashing = true;
            highlightable.AddToFlashManager();
        }

        /// <summary>Stops the flashing and leaves the sprite unhighlighted.</summary>
        public static void StopFlashing(this IHighlightable highlightable)
        {
            if (!highlightable.IsFlashing) return;
            highlightable.IsFlashing = false;
            highlightable.RemoveFromFlashManager();
            // Runs after IsFlashing is cleared and goes through Unhighlight, so nothing more
            // happens if the sprite is already unhighlighted.
            highlightable.Unhighlight();
        }
    }
}
