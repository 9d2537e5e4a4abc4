/*
 * Picks the first or second colour, Color1 valued 0 and Color2 1.
 */
namespace Lanvania.Mercury
{
    public enum TwoToneColorType
    {
        Color1,
        Color2
    }
}
