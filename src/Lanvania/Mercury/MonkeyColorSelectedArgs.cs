/*
 * Event arguments carrying a chosen monkey colour, set only by the constructor.
 */
using System;
namespace Lanvania.Mercury
{
    public class MonkeyColorSelectedArgs : EventArgs
    {
        public MonkeyColorSelectedArgs(UnityEngine.Color color)
        {
            Color = color;
        }

        public UnityEngine.Color Color { get; private set; }
    }
}
