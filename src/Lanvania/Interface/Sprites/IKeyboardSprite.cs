using System;

namespace Lanvania.Interface.Sprites
{
    public interface IKeyboardSprite : IGraphic
    {
        /// <summary>A key pressed on screen or typed: its letter, or " " for the spacebar.</summary>
        event Action<string> KeyPressed;
    }
}
