namespace Lanvania.Mercury
{
    /// <summary>
    /// The leg styles, by their item id.
    /// </summary>
    public enum PantsType
    {
        Shorts,
        Leggings,
        Pants
    }
}
