/*
 * Tries children in random order until one does not fail and returns that child's status. Each
 * failed child is removed from the untried list, so Failure comes only after every child has
 * failed.
 */
using System.Collections.Generic;
using System.Linq;
using Lanvania.Interface.Factory;
using Lanvania.Interface.Framework;

namespace Lanvania.Mercury.AI.BehaviorTree
{
	public class RandomSelector : Composite
	{
		private List<IBehavior> _untriedChildren;
		private IRandomFactory _randomFactory;

		public RandomSelector(ILogger logger,
			string behaviorName,
			IRandomFactory randomFactory,
			params IBehavior[] children) : base(logger, behaviorName, children)
		{
			_randomFactory = randomFactory;
		}

		protected override Status Update()
		{
			while (true)
			{
				// After a child finished through TickFromChild, _currentChildIndex still points at
				// its entry in _untriedChildren, so a failure removes that same entry.
				if (_tickingFromChild)
				{
					Status childStatus = GetTickingChildStatus();
					if (childStatus != Status.Failure)
					{
						return childStatus;
					}
					_untriedChildren.RemoveAt(_currentChildIndex);
				}

				if (_untriedChildren.Count == 0)
				{
					return Status.Failure;
				}

				_currentChildIndex = _randomFactory.Next(0, _untriedChildren.Count);
				Status status = _untriedChildren[_currentChildIndex].Tick(this);
				
				if (status != Status.Failure)
				{
					return status;
				}
				_untriedChildren.RemoveAt(_currentChildIndex);
			}
		}

		protected override void OnInitialize()
		{
			// Each initialization refills the untried list with all children.
			_untriedChildren = new List<IBehavior>(_children);
		}

		protected override void OnTerminate()
		{
		}
	}
}
