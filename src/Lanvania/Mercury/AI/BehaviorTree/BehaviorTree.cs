using Lanvania.Activities;
using System.Collections.Generic;

namespace Lanvania.Mercury.AI.BehaviorTree
{
    /// <summary>
    /// A <see cref="IBehavior"/> node that holds a reference to the root node of a hierarchical structure. This
    /// structure is similar to nested usage of the <see cref="IBehaviorParent"/> nodes. While a
    /// node nesting structure like they provide essentially show just how behavior trees work, this class type
    /// provides a means for a convenient, simplified interface for tree traversal.
    /// </summary>
    public class BehaviorTree: IBehaviorTree
    {
        private IBehavior _root;

        /// <summary>
        /// A single constructor for setting up the tree. This is the entry behavior that traversal starts at.
        /// </summary>
        /// <param name="root"> The top-level behavior. </param>
        public BehaviorTree(IBehavior root)
        {
            _root = root;

            // Ticking starts at the root, and Behavior.Tick moves CurrentNode to whichever node
            // ran last.
            CurrentNode = _root;

            Context = new Dictionary<string, object>();
        }

        /// <summary>
        /// See <see cref="IBehaviorTree.Context"/> for details.
        /// </summary>
        public Dictionary<string, object> Context { get; private set; }

        /// <summary>
        /// See <see cref="IBehaviorTree.CurrentNode"/> for details.
        /// </summary>
        public IBehavior CurrentNode { get; set; }

        /// <summary>
        /// Tells the tree to continue traversal from the <see cref="CurrentNode"/> (if it is not null).
        /// </summary>
        public void Tick()
        {
            // Traversal resumes at the last node that ticked rather than at the root, so a running
            // leaf is ticked directly until Reevaluate.
            if (CurrentNode != null)
            {
                CurrentNode.Tick(this);
            }
        }

        /// <summary>
        /// Resets the root behavior to be initialized and sets the <see cref="CurrentNode"/> to the top behavior.
        /// </summary>
        public void Reevaluate()
        {
            // Returns traversal to the root and resets only the root's own state; other nodes keep
            // theirs.
            CurrentNode = _root;
            _root.Reset();
        }

        /// <summary>
        /// Dispose of all behaviors -- this should be called when the tree is ending.
        /// </summary>
        public void Dispose()
        {
            _root.Dispose();
        }
    }
}
