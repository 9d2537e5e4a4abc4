namespace Lanvania.Mercury
{
    /// <summary>
    /// The shirt styles, by their item id; the default T-shirt is the short-sleeved one.
    /// </summary>
    public enum ShirtType
    {
        ShortSleeve,
        TankTop,
        LongSleeve,
        Tshirt = ShortSleeve
    }
}
