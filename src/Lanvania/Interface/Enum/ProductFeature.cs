namespace Lanvania.Interface.Enum
{
    /// <summary>
    /// The product edition: the English engine product or the Spanish one.
    /// </summary>
    public enum ProductFeature
    {
        EngineV30,
        Espanol
    }
}
