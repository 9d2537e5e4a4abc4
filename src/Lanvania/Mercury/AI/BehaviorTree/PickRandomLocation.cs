/*
 * Picks a random valid position that the mover is not already at and stores it in the tree context
 * under the run-to-location key, for a later movement node to read.
 */
using System.Linq;
using Lanvania.Interface.Framework;
using Lanvania.Unity3D.SimplyAStar;
using UnityEngine;

namespace Lanvania.Mercury.AI.BehaviorTree
{
	public class PickRandomLocation : Behavior
	{
		private ICharacterMover _mover;
		private IValidPositionProvider _validPositionProvider;

		public PickRandomLocation(ILogger logger,
			string behaviorName,
			ICharacterMover mover,
			IValidPositionProvider positionProvider) : base(logger, behaviorName)
		{
			_mover = mover;
			_validPositionProvider = positionProvider;
		}

		protected override Status Update()
		{
			Vector3 randomPosition;
			// Positions the mover is already at are filtered out first, so the retry loop below
			// normally accepts its first draw.
			Vector3[] randomLocations = _validPositionProvider.ValidPositions.Where(position => !_mover.At(position)).ToArray();
			// With no valid position away from the mover there is nothing to pick.
			if (randomLocations.Length == 0)
			{
				return Status.Failure;
			}
			do
			{
				// With int bounds the upper bound is excluded, so the index stays within 0 to
				// Length - 1.
				int randomIndex = Random.Range(0, randomLocations.Length);
				randomPosition = randomLocations[randomIndex];
			} while (_mover.At(randomPosition));

			Tree.Context[MonkeyContextKeys.RunToLocation_Vector3.ToString()] = randomPosition;

			return Status.Success;
		}

		protected override void OnInitialize()
		{
		}

		protected override void OnTerminate()
		{
		}
	}
}
