namespace Lanvania.Common.Effects
{
    /// <summary>
    /// Highlights by replacing the colour with TintColor.
    /// </summary>
    public class TintEffect : IEffect
    {
        public Color TintColor { get; set; }
    }
}
