/*
 * A sprite with a highlight effect and a color.
 */
using Lanvania.Common;
using Lanvania.Common.Effects;

namespace Lanvania.Interface.Sprites
{
    public interface IRectangleSprite : ISprite
    {
        IEffect HighlightEffect { get; set; }
        /// <summary>
        /// Hides the inherited settable flags, so through this interface highlight and flash state
        /// can only be read.
        /// </summary>
        new bool IsHighlighted { get; }
        new bool IsFlashing { get; }
        Color GetColor();
    }
}
