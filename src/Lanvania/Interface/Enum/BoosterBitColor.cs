namespace Lanvania.Interface.Enum
{
    /// <summary>The colours of booster bits; each name is part of its graphic's name.</summary>
    public enum BoosterBitColor
    {
        ORANGE,
        GREEN,
        PURPLE
    }
}
