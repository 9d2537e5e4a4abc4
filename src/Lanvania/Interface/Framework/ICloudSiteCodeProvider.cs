namespace Lanvania.Interface.Framework
{
    /// <summary>
    /// The cloud site (school) code, with an optional environment: "abc" or "abc@qa".
    /// </summary>
    public interface ICloudSiteCodeProvider
    {
        string SiteCode { get; set; }
    }
}
