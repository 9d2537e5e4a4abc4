/*
 * Carries the color and value of a collected booster bit. Both can be set.
 */
using System;
using Lanvania.Interface.Enum;

namespace Lanvania.Interface.Sprites
{
    public class BoosterBitCollectedEventArgs : EventArgs
    {
        public BoosterBitColor Color { get; set; }
        public int Value { get; set; }
    }
}
