/*
 * Base for nodes with children. TickFromChild stores a finished child's status, sets the flag and
 * re-ticks this node through Tick(Tree); GetTickingChildStatus then returns that status once to
 * Update and clears the flag.
 */
using Lanvania.Interface.Framework;
using Lanvania.Mercury.AI.BehaviorTree;

public abstract class BehaviorParent : Behavior, IBehaviorParent
{
	protected bool _tickingFromChild;
	private Status _tickingChildStatus;
	protected BehaviorParent(ILogger logger, string behaviorName) : base(logger, behaviorName)
	{
	}

	protected Status GetTickingChildStatus()
	{
		_tickingFromChild = false;
		return _tickingChildStatus;
	}

	public Status TickFromChild(Status childStatus)
	{
		_tickingFromChild = true;
		_tickingChildStatus = childStatus;
		return Tick(Tree);
	}

	public override void Reset()
	{
		if (_initialized)
		{
			_initialized = false;
		}
	}

	string IBehaviorParent.BehaviorName
	{
		get { return BehaviorName; }
	}
}
