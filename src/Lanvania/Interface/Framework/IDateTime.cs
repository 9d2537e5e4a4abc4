using System;

namespace Lanvania.Interface.Framework
{
    /// <summary>
    /// The clock.
    /// </summary>
    public interface IDateTime
    {
        DateTime Now { get; }
    }
}
