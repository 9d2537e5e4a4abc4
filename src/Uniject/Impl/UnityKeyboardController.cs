using System;
using Lanvania.Interface.Sprites;
using UnityEngine;

namespace Uniject.Impl
{
    /// <summary>
    /// A letter keyboard; the letters typed on the device's keyboard are handed on as keys too.
    /// </summary>
    public class UnityKeyboardController : UnitySpriteController, IKeyboardController
    {
        private static readonly string[] Letters = { "QWERTYUIOP", "ASDFGHJKL", "ZXCVBNM" };

        public event Action<string> KeyTyped;

        public string[] Rows
        {
            get { return Letters; }
        }

        public void Update()
        {
            foreach (var c in Input.inputString)
            {
                if (KeyTyped != null) KeyTyped(char.ToUpperInvariant(c) == ' ' ? " " : char.ToUpperInvariant(c).ToString());
            }
        }
    }
}
