/*
 * Two garment kinds, Shirt valued 0 and Pants 1.
 */
namespace Lanvania.Mercury
{
    public enum PatternType
    {
        Shirt,
        Pants
    }
}
