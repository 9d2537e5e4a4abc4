namespace Lanvania.Common
{
    /// <summary>
    /// The colours of the store buttons.
    /// </summary>
    public interface IColors
    {
        Color DefaultSpriteTint { get; }
        Color SilhouetteSpriteTint { get; }
        Color LevelLockedBitsTextColor { get; }
        Color InsufficientBitsTextColor { get; }
        Color SufficientBitsTextColor { get; }
    }
}
