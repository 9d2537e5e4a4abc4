/*
 * Every setter stores its value and calls Show, which pushes text, size, family and colour to the
 * controller and recomputes Height, so neither lags behind a change.
 */
using System;
using System.Linq;
using Lanvania.Common;
using Lanvania.Interface.Manager;
using Lanvania.Interface.Sprites;
using Uniject.ActivityFramework;

namespace Lanvania.Activities.Sprites
{
    /// <summary>
    /// A text sprite. Its height follows the text: one line per line break, plus the lines a set width wraps.
    /// </summary>
    public class Text : Sprite, IText
    {
        /// <summary>The average width of a character, as a share of the font size.</summary>
        private const double CharacterWidth = 0.5;
        /// <summary>
        /// Height of one line as a multiple of the font size.
        /// </summary>
        private const double LineHeight = 1.2;
        private readonly ITextController _textController;
        private string _text;
        private int _fontSize = 14;
        /// <summary>
        /// Starts as the enum default, Arial.
        /// </summary>
        private FontFamily _fontFamily;

        public Text(string text, ISprite parent, ITextController textController, ILayoutManager layoutManager,
                    TweenFactory tweenFactory, StateManager stateManager)
            : base(typeof(Text).Name, parent, textController, layoutManager, tweenFactory, stateManager)
        {
            _textController = textController;
            // Set before SetText, whose Show passes the colour to the controller.
            _color = Colors.Black;
            SetText(text);
        }

        public override SpriteType SpriteType
        {
            get { return SpriteType.Text; }
        }

        public int FontSize
        {
            get { return _fontSize; }
            set
            {
                _fontSize = value;
                Show();
            }
        }

        public FontFamily FontFamily
        {
            get { return _fontFamily; }
            set
            {
                _fontFamily = value;
                Show();
            }
        }

        public override double Width
        {
            get { return base.Width; }
            set
            {
                base.Width = value;
                Show();
            }
        }

        public string GetText()
        {
            return _text;
        }

        public void SetText(string text)
        {
            _text = text ?? string.Empty;
            Show();
        }

        public override void SetColor(Color color)
        {
            base.SetColor(color);
            Show();
        }

        private void Show()
        {
            _textController.SetText(_text, _fontSize, _fontFamily, _color);
            // With a width, a line holds the width over the average character width, at least one;
            // with none, every line fits. Example: width 100 at size 14 gives 100 / 7 = 14
            // characters per line.
            var charactersPerLine = Width > 0 ? Math.Max(1, (int)(Width / (_fontSize * CharacterWidth))) : int.MaxValue;
            // Each line rounds up to whole rows and counts at least one, so empty text still takes
            // one line: a 20-character line at 14 per line takes 2, and Height is 2 * 14 * 1.2 =
            // 33.6.
            var lines = _text.Split('\n').Sum(line => Math.Max(1, (line.Length + charactersPerLine - 1) / charactersPerLine));
            Height = lines * _fontSize * LineHeight;
        }
    }
}
