using System;
using Lanvania.Interface.Framework;

namespace Lanvania.Common
{
    /// <summary>
    /// <see cref="IDateTime"/> from the system clock.
    /// </summary>
    public class SystemDateTime : IDateTime
    {
        public DateTime Now { get { return DateTime.Now; } }
    }
}
