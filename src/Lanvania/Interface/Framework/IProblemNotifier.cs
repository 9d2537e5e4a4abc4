using System;

namespace Lanvania.Interface.Framework
{
    /// <summary>
    /// Tells the user of a problem.
    /// </summary>
    public interface IProblemNotifier
    {
        /// <summary>
        /// The stage (of the start) failed with the error.
        /// </summary>
        void Notify(string stage, Exception error);
    }
}
