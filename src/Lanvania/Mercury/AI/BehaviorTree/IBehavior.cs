using System;

namespace Lanvania.Mercury.AI.BehaviorTree
{
    /// <summary>
    /// A node of the behavior tree.
    /// </summary>
    public interface IBehavior : IDisposable
    {
        /// <summary>
        /// The name given to this behavior, used by its logs.
        /// </summary>
        string BehaviorName { get; }

        /// <summary>
        /// Ticks the behavior directly from the tree.
        /// </summary>
        Status Tick(IBehaviorTree tree);

        /// <summary>
        /// Ticks the behavior from its parent, which it reports back to when it finishes.
        /// </summary>
        Status Tick(IBehaviorParent parent);

        /// <summary>
        /// Sets the behavior back to its uninitialized state.
        /// </summary>
        void Reset();
    }
}
