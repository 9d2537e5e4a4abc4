namespace Lanvania.Interface.Framework
{
    /// <summary>
    /// The OAuth client this program logs in as; Secret is null when none is configured.
    /// </summary>
    public interface ICloudClientIdProvider
    {
        string Id { get; }
        string Secret { get; }
    }
}
