using System;

namespace Lanvania.Interface.Tween
{
    /// <summary>
    /// A value changing over time, advanced each frame until it completes.
    /// </summary>
    public interface ITween
    {
        event EventHandler Completed;
        bool IsComplete { get; }
        void Stop();
    }
}
