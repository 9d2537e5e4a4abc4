/*
 * Creates booster bits by color, or orange ones with a value, and sets a purple probability.
 */
using Lanvania.Interface.Enum;
using Lanvania.Interface.Sprites;

namespace Lanvania.Interface.Factory
{
    public interface IBoosterBitFactory
    {
        IBoosterBit Create(BoosterBitColor color);
        IBoosterBit CreateOrangeBoosterBit(int value);
        void SetPurpleProbability(float probability);
    }
}
