namespace Lanvania.Interface.Framework
{
    /// <summary>
    /// Log levels, from least to most verbose (a threshold keeps every level up to and including itself).
    /// </summary>
    public enum LogLevel
    {
        None,
        Error,
        Warn,
        Info,
        Debug,
        Verbose
    }
}
