/*
 * Runs a node supplied at runtime through SetNode and fails while none is set. Update returns a
 * status handed back through TickFromChild, or else ticks the node with this as parent; Reset also
 * resets the node.
 */
using Lanvania.Interface.Framework;
using Lanvania.Mercury.AI.BehaviorTree;

namespace Lanvania.Mercury
{
	public class Dynamic : BehaviorParent, IDynamic
	{
		private IBehavior _dynamicNode;

		public Dynamic(ILogger logger, string behaviorName) : base(logger, behaviorName)
		{
		}

		protected override void OnInitialize()
		{
		}

		protected override Status Update()
		{
			if (_dynamicNode == null)
				return Status.Failure;

			// A node that finished while ticked from the tree hands its result back here.
			if (_tickingFromChild)
				return GetTickingChildStatus();

			return _dynamicNode.Tick(this);
		}

		protected override void OnTerminate()
		{
		}

		public void SetNode(IBehavior node)
		{
			_dynamicNode = node;
		}

		public override void Reset()
		{
			if (_initialized)
			{
				if (_dynamicNode != null)
					_dynamicNode.Reset();
				_initialized = false;
			}
		}
	}
}
