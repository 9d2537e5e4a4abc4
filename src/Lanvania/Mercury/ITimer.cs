using System;

namespace Lanvania.Mercury
{
    /// <summary>
    /// A running timer; disposing it stops it.
    /// </summary>
    public interface ITimer : IDisposable
    {
    }
}
