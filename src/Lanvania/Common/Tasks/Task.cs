/*
 * TryComplete records one outcome under a lock and then runs the continuations queued by
 * ContinueWith; a continuation added after completion runs at once on the caller's thread, and
 * Wait blocks on the same lock until the status leaves Running. Each continuation settles its own
 * TaskCompletionSource, so tasks can be chained.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace Lanvania.Common.Tasks
{
    /// <summary>
    /// The game's own task: an operation that completes once, with continuations that run synchronously
    /// on the thread that completes it (so they may touch scene objects when completed from the main thread).
    /// </summary>
    public class Task
    {
        private readonly object _lock = new object();
        /// <summary>
        /// Holds continuations added while running; set to null on completion, after which Continue
        /// runs new ones directly and never adds here.
        /// </summary>
        private List<Action> _continuations = new List<Action>();

        public TaskStatus Status { get; private set; }

        public AggregateException Exception { get; private set; }

        public bool IsCompleted
        {
            get { return Status != TaskStatus.Running; }
        }

        public bool IsFaulted
        {
            get { return Status == TaskStatus.Faulted; }
        }

        public bool IsCanceled
        {
            get { return Status == TaskStatus.Canceled; }
        }

        internal Task()
        {
        }

        public static Task<T> FromResult<T>(T result)
        {
            var tcs = new TaskCompletionSource<T>();
            tcs.SetResult(result);
            return tcs.Task;
        }

        /// <summary>Blocks until the task completes (returns at once on the completing thread).</summary>
        internal void Wait()
        {
            lock (_lock)
            {
                while (Status == TaskStatus.Running)
                {
                    Monitor.Wait(_lock);
                }
            }
            // A faulted task rethrows its AggregateException; a cancelled one returns normally.
            if (IsFaulted) throw Exception;
        }

        internal bool TryComplete(TaskStatus status, Exception exception, Action storeResult = null)
        {
            List<Action> continuations;
            lock (_lock)
            {
                // Only the first completion wins; later calls return false and change nothing.
                if (Status != TaskStatus.Running) return false;
                // The result is stored under the lock before the status changes, so a thread woken
                // from Wait already sees it.
                if (storeResult != null) storeResult();
                if (exception != null)
                {
                    // An AggregateException is kept as is; any other exception is wrapped once.
                    Exception = exception as AggregateException ?? new AggregateException(exception);
                }
                Status = status;
                // Continuations are taken out under the lock but run after it is released, so
                // their code never holds the lock.
                continuations = _continuations;
                _continuations = null;
                Monitor.PulseAll(_lock);
            }
            foreach (var continuation in continuations)
            {
                continuation();
            }
            return true;
        }

        public Task ContinueWith(Action<Task> action, TaskContinuationOptions options = TaskContinuationOptions.None)
        {
            return Continue<object>(() => { action(this); return null; }, options);
        }

        public Task<TResult> ContinueWith<TResult>(Func<Task, TResult> function, TaskContinuationOptions options = TaskContinuationOptions.None)
        {
            return Continue(() => function(this), options);
        }

        protected Task<TResult> Continue<TResult>(Func<TResult> function, TaskContinuationOptions options)
        {
            var tcs = new TaskCompletionSource<TResult>();
            Action run = () =>
            {
                // A continuation excluded by the options for the antecedent's final status cancels
                // its own task without calling the function.
                if ((Status == TaskStatus.RanToCompletion && (options & TaskContinuationOptions.NotOnRanToCompletion) != 0)
                    || (Status == TaskStatus.Faulted && (options & TaskContinuationOptions.NotOnFaulted) != 0)
                    || (Status == TaskStatus.Canceled && (options & TaskContinuationOptions.NotOnCanceled) != 0))
                {
                    tcs.TrySetCanceled();
                    return;
                }
                TResult result;
                try
                {
                    result = function();
                }
                catch (Exception e)
                {
                    // An exception from the function faults the continuation's task instead of
                    // reaching the completing thread.
                    tcs.TrySetException(e);
                    return;
                }
                tcs.TrySetResult(result);
            };
            lock (_lock)
            {
                if (Status == TaskStatus.Running)
                {
                    _continuations.Add(run);
                    return tcs.Task;
                }
            }
            run();
            return tcs.Task;
        }
    }
}
