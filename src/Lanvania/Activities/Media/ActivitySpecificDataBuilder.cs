using Lanvania.Interface.Framework;

namespace Lanvania.Activities.Media
{
    /// <summary>
    /// Builds an activity's activity-specific data.
    /// </summary>
    public class ActivitySpecificDataBuilder : IActivitySpecificDataBuilder
    {
    }
}
