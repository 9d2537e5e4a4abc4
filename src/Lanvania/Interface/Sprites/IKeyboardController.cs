using System;

namespace Lanvania.Interface.Sprites
{
    /// <summary>
    /// The keys of an on-screen keyboard, and the keys typed on the device's own keyboard.
    /// </summary>
    public interface IKeyboardController : ISpriteController
    {
        event Action<string> KeyTyped;
        string[] Rows { get; }
    }
}
