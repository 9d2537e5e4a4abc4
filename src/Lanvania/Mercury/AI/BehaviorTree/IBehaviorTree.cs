namespace Lanvania.Mercury.AI.BehaviorTree
{
    /// <summary>
    /// A tree of behaviors that resumes its traversal at the node that ticked last.
    /// </summary>
    public interface IBehaviorTree : IAI
    {
        /// <summary>
        /// The node the next <see cref="IAI.Tick"/> starts at.
        /// </summary>
        IBehavior CurrentNode { get; set; }
    }
}
