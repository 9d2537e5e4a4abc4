namespace Lanvania.Interface.WireEntities
{
    /// <summary>
    /// Severity of a <see cref="LogEntry"/>; the values line up with the log levels (Fatal with None).
    /// </summary>
    public enum Severity
    {
        Fatal = 0,
        Error = 1,
        Warn = 2,
        Info = 3,
        Debug = 4
    }
}
