/*
 * Ticks children in order, returning the first status that is not Failure, and returns Failure
 * after the last child fails. The index is reset only in OnInitialize, so otherwise ticking
 * resumes at the child that last ran.
 */
using Lanvania.Interface.Framework;

namespace Lanvania.Mercury.AI.BehaviorTree
{
	public class Selector : Composite
	{
		public Selector(ILogger logger, string behaviorName, params IBehavior[] children) : base(logger, behaviorName, children)
		{
		}

		protected override Status Update()
		{
			while (true)
			{
				Status status;
				if (_tickingFromChild)
				{
					status = GetTickingChildStatus();
				}
				else
				{
					status = _children[_currentChildIndex].Tick(this);
				}

				if (status != Status.Failure)
				{
					return status;
				}

				_currentChildIndex++;
				if (_currentChildIndex >= _children.Length)
				{
					return Status.Failure;
				}
			}
		}

		protected override void OnInitialize()
		{
			_currentChildIndex = 0;
		}

		protected override void OnTerminate()
		{
		}
	}
}
