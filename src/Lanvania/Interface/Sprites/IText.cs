/*
 * A sprite whose text, font size and font family can be read and set.
 */
using Lanvania.Common;

namespace Lanvania.Interface.Sprites
{
    public interface IText : ISprite
    {
        int FontSize { get; set; }
        FontFamily FontFamily { get; set; }
        string GetText();
        void SetText(string text);
    }
}
