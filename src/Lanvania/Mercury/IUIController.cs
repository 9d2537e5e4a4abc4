/*
 * A disposable controller with a Start call; callers dispose of it when they are done.
 */
using System;

namespace Lanvania.Mercury
{
    public interface IUIController : IDisposable
    {
        void Start();
    }
}
