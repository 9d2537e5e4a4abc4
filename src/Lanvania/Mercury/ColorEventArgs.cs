using System;
using UnityEngine;

namespace Lanvania.Mercury
{
    /// <summary>
    /// A colour, of the first or second tone of a two-tone part.
    /// </summary>
    public class ColorEventArgs : EventArgs
    {
        public ColorEventArgs(Color color, TwoToneColorType colorType = TwoToneColorType.Color1)
        {
            Color = color;
            ColorType = colorType;
        }

        public Color Color { get; private set; }
        public TwoToneColorType ColorType { get; private set; }
    }
}
