using Lanvania.Interface.Framework;

namespace Lanvania.Framework
{
    /// <summary>
    /// Reports measurements.
    /// </summary>
    public class MeasurementReporter : IMeasurementReporter
    {
    }
}
