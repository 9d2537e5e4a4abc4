using System;
using System.Collections.Generic;

namespace Lanvania.Mercury
{
    /// <summary>
    /// The brain of a character: ticked every frame, and reevaluated when its context changes.
    /// </summary>
    public interface IAI : IDisposable
    {
        /// <summary>
        /// Contextual information shared by the AI's behaviors, keyed by name.
        /// </summary>
        Dictionary<string, object> Context { get; }

        void Tick();

        /// <summary>
        /// Starts the next tick from the top again, so a changed context can switch behaviors.
        /// </summary>
        void Reevaluate();
    }
}
