namespace Lanvania.Common.Tasks
{
    /// <summary>
    /// The state of a <see cref="Task"/>.
    /// </summary>
    public enum TaskStatus
    {
        Running,
        RanToCompletion,
        Canceled,
        Faulted
    }
}
