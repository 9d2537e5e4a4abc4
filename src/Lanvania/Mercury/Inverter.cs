/*
 * Swaps the child's Success and Failure and passes any other status, such as Running, through
 * unchanged; the result comes from TickFromChild when one was handed back, else from ticking the
 * child.
 */
using UnityEngine;
using Lanvania.Interface.Framework;
using Lanvania.Mercury.AI.BehaviorTree;

namespace Lanvania.Mercury
{
	public class Inverter : Decorator
	{

		public Inverter(ILogger logger, string behaviorName, IBehavior child) : base(logger, behaviorName, child)
		{
		}

		protected override void OnInitialize()
		{
		}

		protected override Status Update()
		{
			Status result = _tickingFromChild ? GetTickingChildStatus() : _child.Tick(this);
			if (result == Status.Failure)
			{
				return Status.Success;
			}
			if (result == Status.Success)
			{
				return Status.Failure;
			}
			return result;
		}

		protected override void OnTerminate()
		{
		}
	}
}
