using System;

namespace Lanvania.Common.Tasks
{
    /// <summary>
    /// When a continuation runs. Continuations always run synchronously on the thread that completes the
    /// antecedent (or on the caller's thread if it already completed); ExecuteSynchronously states that.
    /// </summary>
    [Flags]
    public enum TaskContinuationOptions
    {
        None = 0,
        NotOnRanToCompletion = 0x10000,
        NotOnFaulted = 0x20000,
        NotOnCanceled = 0x40000,
        OnlyOnRanToCompletion = NotOnFaulted | NotOnCanceled,
        OnlyOnFaulted = NotOnRanToCompletion | NotOnCanceled,
        OnlyOnCanceled = NotOnRanToCompletion | NotOnFaulted,
        ExecuteSynchronously = 0x80000
    }
}
