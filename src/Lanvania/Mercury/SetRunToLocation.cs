/*
 * Writes a fixed destination and offset, given at construction, into the context keys that
 * RunStraightToLocation reads, and succeeds on the same tick. The default offset of 0 overwrites
 * any offset already in the context.
 */
using Lanvania.Interface.Framework;
using Lanvania.Mercury.AI.BehaviorTree;
using UnityEngine;

namespace Lanvania.Mercury
{
	public class SetRunToLocation : Behavior
	{
		private readonly Vector3 _location;
		private readonly float _offset;

		public SetRunToLocation(ILogger logger, string behaviorName, Vector3 location, float offset = 0)
			: base(logger, behaviorName)
		{
			_location = location;
			_offset = offset;
		}

		protected override void OnInitialize()
		{
		}

		protected override Status Update()
		{
			Context[MonkeyContextKeys.RunToLocation_Vector3.ToString()] = _location;
			Context[MonkeyContextKeys.RunToOffset_Float.ToString()] = _offset;

			return Status.Success;
		}

		protected override void OnTerminate()
		{
		}
	}
}
