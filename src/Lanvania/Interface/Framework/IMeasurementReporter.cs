namespace Lanvania.Interface.Framework
{
    /// <summary>
    /// Reports measurements.
    /// </summary>
    public interface IMeasurementReporter
    {
    }
}
