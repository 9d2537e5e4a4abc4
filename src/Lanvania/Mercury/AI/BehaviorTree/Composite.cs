/*
 * Holds an ordered child array and a current index for subclasses; Reset resets every child and
 * then clears the initialized flag, but only if this node was initialized.
 */
using Lanvania.Interface.Framework;

namespace Lanvania.Mercury.AI.BehaviorTree
{
	public abstract class Composite : BehaviorParent
	{
		protected int _currentChildIndex;
		protected IBehavior[] _children;

		protected Composite(ILogger logger, string behaviorName, params IBehavior[] children) : base(logger, behaviorName)
		{
			_children = children;
		}

		public override void Reset()
		{
			if (_initialized)
			{
				foreach (IBehavior childBehavior in _children)
				{
					childBehavior.Reset();
				}
				_initialized = false;
			}
		}
	}
}
