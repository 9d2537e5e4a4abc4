/*
 * Keeps the text, font size, font family and colour last given to SetText, on top of the sprite
 * controller's behaviour; the four values are only ever set together, through SetText.
 */
using Lanvania.Common;
using Lanvania.Interface.Sprites;
using Color = Lanvania.Common.Color;

namespace Uniject.Impl
{
    /// <summary>
    /// Shows a text in a font, size and colour.
    /// </summary>
    public class UnityTextController : UnitySpriteController, ITextController
    {
        public string Text { get; private set; }
        public int FontSize { get; private set; }
        public FontFamily FontFamily { get; private set; }
        public Color Color { get; private set; }

        public void SetText(string text, int fontSize, FontFamily fontFamily, Color color)
        {
            Text = text;
            FontSize = fontSize;
            FontFamily = fontFamily;
            Color = color;
        }
    }
}
