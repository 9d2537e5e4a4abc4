namespace Lanvania.Interface.Framework
{
    /// <summary>
    /// Builds an activity's activity-specific data.
    /// </summary>
    public interface IActivitySpecificDataBuilder
    {
    }
}
