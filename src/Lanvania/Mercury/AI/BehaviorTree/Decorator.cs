/*
 * Wraps a single child; Reset passes down to that child and clears the initialized flag, and does
 * nothing if the node was never initialized.
 */
using Lanvania.Interface.Framework;

namespace Lanvania.Mercury.AI.BehaviorTree
{
	public abstract class Decorator : BehaviorParent
	{
		protected IBehavior _child;

		public Decorator(ILogger logger, string behaviorName, IBehavior child) : base(logger, behaviorName)
		{
			_child = child;
		}

		public override void Reset()
		{
			if (_initialized)
			{
				_child.Reset();
				_initialized = false;
			}
		}
	}
}
