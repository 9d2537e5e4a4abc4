using Lanvania.Interface.Framework;

namespace Lanvania.Mercury.AI.BehaviorTree
{
	/// <summary>
	/// Re-ticks the child within one update until it has succeeded the given number of times; zero
	/// or fewer repeats forever.
	/// </summary>
	public class Repeat : Decorator
	{
		private int _numberOfTimesToRepeat;
		private int _counter;

		public Repeat(ILogger logger,
		              string behaviorName,
		              IBehavior child,
		              int numberOfTimesToRepeat) : base(logger, behaviorName, child)
		{
			_numberOfTimesToRepeat = numberOfTimesToRepeat;
		}

		protected override void OnInitialize()
		{
			_counter = 0;
		}

		protected override Status Update()
		{
			// A child that succeeds at once on every tick while repeats are unbounded keeps this
			// loop going within a single frame.
			while (_counter < _numberOfTimesToRepeat || _numberOfTimesToRepeat <= 0)
			{
				Status result = _tickingFromChild ? GetTickingChildStatus() : _child.Tick(this);
				if (result == Status.Success)
				{
					_counter++;
				}
				else //For now we're going to consider Failures and Running to be equal. hoping we don't have infinite loops waiting forever
				{
					return result;
				}
			}

			return Status.Success;
		}

		protected override void OnTerminate()
		{
		}
	}
}
