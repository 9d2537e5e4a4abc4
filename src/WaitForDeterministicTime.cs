/*
 * Waits a fixed number of seconds, given at construction, with WaitBehavior's timer;
 * initialization changes nothing.
 */
using Lanvania.Interface.Framework;
using Lanvania.Mercury.AI.BehaviorTree;

public class WaitForDeterministicTime : WaitBehavior
{
	public WaitForDeterministicTime(ILogger logger, string behaviorName, float timeToWaitFor) : base(logger, behaviorName)
	{
		_timeToWaitFor = timeToWaitFor;
	}

	protected override void OnInitialize()
	{
	}

	protected override void OnTerminate()
	{
	}

}
