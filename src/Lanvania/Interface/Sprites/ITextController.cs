/*
 * The engine side of a text sprite: it draws a string in a given font, size and colour.
 */
using Lanvania.Common;

namespace Lanvania.Interface.Sprites
{
    public interface ITextController : ISpriteController
    {
        void SetText(string text, int fontSize, FontFamily fontFamily, Color color);
    }
}
