/*
 * Adds frame time until _timeToWaitFor, which subclasses set, is reached, then returns Success and
 * zeroes the timer so the next wait starts from nothing.
 */
using Lanvania.Interface.Framework;
using UnityEngine;

namespace Lanvania.Mercury.AI.BehaviorTree
{
	public abstract class WaitBehavior : Behavior
	{
		protected float _timeToWaitFor;
		private float _timer;

		protected WaitBehavior(ILogger logger, string behaviorName) : base(logger, behaviorName)
		{
		}

		protected override Status Update()
		{
			_timer += Time.deltaTime;
			if (_timer >= _timeToWaitFor)
			{
				_timer = 0;
				return Status.Success;
			}

			return Status.Running;
		}
	}
}
