/*
 * Retries its child: a Failure resets the child and reports Running instead, while Success or
 * Running are returned as they are, taken from TickFromChild or a direct tick.
 */
using Lanvania.Interface.Framework;
using Lanvania.Mercury.AI.BehaviorTree;

namespace Lanvania.Mercury
{
	public class RepeatOnFailure : Decorator
	{
		public RepeatOnFailure(ILogger logger, string behaviorName, IBehavior child) : base(logger, behaviorName, child)
		{
		}

		protected override void OnInitialize()
		{
		}

		protected override Status Update()
		{
			Status result;
			if (_tickingFromChild)
			{
				result = GetTickingChildStatus();
			}
			else
			{
				result = _child.Tick(this);
			}

			if (result == Status.Failure)
			{
				_child.Reset();
				return Status.Running;
			}
			return result;
		}

		protected override void OnTerminate()
		{
		}
	}
}
