using System;

namespace Lanvania.Common.Tasks
{
    /// <summary>
    /// Produces a <see cref="Task{T}"/> completed by whoever holds the source; the task's continuations run
    /// on the thread that calls SetResult/SetException.
    /// </summary>
    public class TaskCompletionSource<T>
    {
        private readonly Task<T> _task = new Task<T>();

        public Task<T> Task
        {
            get { return _task; }
        }

        public void SetResult(T result)
        {
            if (!TrySetResult(result)) throw new InvalidOperationException("The task has already completed.");
        }

        public bool TrySetResult(T result)
        {
            return _task.TrySetResult(result);
        }

        public void SetException(Exception exception)
        {
            if (!TrySetException(exception)) throw new InvalidOperationException("The task has already completed.");
        }

        public bool TrySetException(Exception exception)
        {
            return _task.TryComplete(TaskStatus.Faulted, exception);
        }

        public bool TrySetCanceled()
        {
            return _task.TryComplete(TaskStatus.Canceled, null);
        }
    }
}
