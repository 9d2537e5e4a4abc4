namespace Lanvania.Interface.Sprites
{
    /// <summary>
    /// What the highlight and flashing extensions drive; the underscore members do the visual change only.
    /// </summary>
    public interface IHighlightable
    {
        bool IsHighlighted { get; set; }
        bool IsFlashing { get; set; }
        void _Highlight();
        void _Unhighlight();
        void AddToFlashManager();
        void RemoveFromFlashManager();
    }
}
