/*
 * Builds an on-screen keyboard: a graphic whose children are key buttons, one per character of the
 * keyboard controller's rows. Each key carries a text sprite of its letter. Every key press, and
 * every key typed through the controller, raises KeyPressed with a one-character string. The
 * shorter constructor leaves out the spacebar by passing null for its three graphics.
 */
using System;
using Lanvania.Activities.Media;
using Lanvania.Common;
using Lanvania.Interface.Framework;
using Lanvania.Interface.Manager;
using Lanvania.Interface.Media;
using Lanvania.Interface.Sprites;
using Uniject.ActivityFramework;

namespace Lanvania.Activities.Sprites
{
    /// <summary>
    /// An on-screen keyboard: the background graphic holding a key button, with its letter, for each key of the
    /// keyboard controller's rows (each row set off by half a key) and, if given, a spacebar below them.
    /// </summary>
    public class KeyboardSprite : Graphic, IKeyboardSprite
    {
        /// <summary>
        /// Distance between neighbouring keys and between rows, in the units of Location.
        /// </summary>
        public const int KeyPitch = 50;

        public KeyboardSprite(IMediaSet mediaSet, string background, string keyButtonNormal, string keyButtonHighlight, string keyButtonDepressed,
                              IImageController imageController, IKeyboardController keyboardController, ButtonFactory buttonFactory, TextFactory textFactory,
                              StateManager stateManager, ILayoutManager layoutManager, BlinkManager blinkManager, FlashManager flashManager,
                              MediaElementLoaderFactory mediaElementLoaderFactory, IApplication application, TweenFactory tweenFactory, ISprite parent, bool readable)
            : this(mediaSet, background, keyButtonNormal, keyButtonHighlight, keyButtonDepressed, null, null, null, imageController, keyboardController,
                   buttonFactory, textFactory, stateManager, layoutManager, blinkManager, flashManager, mediaElementLoaderFactory, application, tweenFactory,
                   parent, readable)
        {
        }

        public KeyboardSprite(IMediaSet mediaSet, string background, string keyButtonNormal, string keyButtonHighlight, string keyButtonDepressed,
                              string spacebarNormal, string spacebarHighlight, string spacebarDepressed, IImageController imageController,
                              IKeyboardController keyboardController, ButtonFactory buttonFactory, TextFactory textFactory, StateManager stateManager,
                              ILayoutManager layoutManager, BlinkManager blinkManager, FlashManager flashManager,
                              MediaElementLoaderFactory mediaElementLoaderFactory, IApplication application, TweenFactory tweenFactory, ISprite parent,
                              bool readable)
            : base(mediaSet, background, imageController, readable, parent, layoutManager, blinkManager, flashManager, mediaElementLoaderFactory,
                   tweenFactory, stateManager)
        {
            var rows = keyboardController.Rows;
            for (int row = 0; row < rows.Length; row++)
            {
                for (int i = 0; i < rows[row].Length; i++)
                {
                    // Key i of row r lands at (r * 25 + i * 50, r * 50), so each row sits half a
                    // key right of the one above. For example, r = 1 and i = 2 give (125, 50).
                    AddKey(buttonFactory.Create(mediaSet, keyButtonNormal, keyButtonHighlight, keyButtonDepressed, this), textFactory,
                           rows[row][i].ToString(), new Point(row * KeyPitch / 2.0 + i * KeyPitch, row * KeyPitch));
                }
            }
            // A null spacebar graphic means no spacebar is built.
            if (spacebarNormal != null)
            {
                // The spacebar starts two key pitches in, one row below the last; with three rows
                // it lands at (100, 150).
                AddKey(buttonFactory.Create(mediaSet, spacebarNormal, spacebarHighlight, spacebarDepressed, this), textFactory, " ",
                       new Point(2 * KeyPitch, rows.Length * KeyPitch));
            }
            // Characters typed through the controller reach the same KeyPressed event as on-screen
            // presses.
            keyboardController.KeyTyped += key => KeyPressed(key);
        }

        public event Action<string> KeyPressed = delegate { };

        private void AddKey(IButtonSprite key, TextFactory textFactory, string letter, Point location)
        {
            key.Location = location;
            // Each key's controller is named after its letter, and the spacebar's is named
            // "Space".
            key.SpriteController.Name = letter == " " ? "Space" : letter;
            textFactory.Create(letter, key);
            // The lambda captures letter, so each button reports its own character, e.g. " " for
            // the spacebar.
            key.Pressed += (sender, e) => KeyPressed(letter);
        }
    }
}
