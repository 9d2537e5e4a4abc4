namespace Lanvania.Mercury.AI.BehaviorTree
{
    /// <summary>
    /// A behavior with children; a finished child hands its status back through <see cref="TickFromChild"/>.
    /// </summary>
    public interface IBehaviorParent
    {
        string BehaviorName { get; }

        /// <summary>
        /// The tree the parent belongs to, handed on to the children it ticks.
        /// </summary>
        IBehaviorTree Tree { get; }

        /// <summary>
        /// Resumes the parent with the status of a child that finished while ticked from the tree.
        /// </summary>
        Status TickFromChild(Status childStatus);
    }
}
