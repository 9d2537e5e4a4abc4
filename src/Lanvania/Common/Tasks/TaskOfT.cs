using System;

namespace Lanvania.Common.Tasks
{
    /// <summary>
    /// A <see cref="Task"/> that produces a value.
    /// </summary>
    public class Task<T> : Task
    {
        private T _result;

        internal Task()
        {
        }

        /// <summary>The value; waits for completion and throws the task's exception if it faulted or was cancelled.</summary>
        public T Result
        {
            get
            {
                Wait();
                if (IsCanceled) throw new AggregateException(new OperationCanceledException());
                return _result;
            }
        }

        internal bool TrySetResult(T result)
        {
            return TryComplete(TaskStatus.RanToCompletion, null, () => _result = result);
        }

        public Task ContinueWith(Action<Task<T>> action, TaskContinuationOptions options = TaskContinuationOptions.None)
        {
            return Continue<object>(() => { action(this); return null; }, options);
        }

        public Task<TResult> ContinueWith<TResult>(Func<Task<T>, TResult> function, TaskContinuationOptions options = TaskContinuationOptions.None)
        {
            return Continue(() => function(this), options);
        }
    }
}
