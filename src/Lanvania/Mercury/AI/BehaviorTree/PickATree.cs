using System.Collections.Generic;
using System.Linq;
using Lanvania.Interface.Factory;
using Lanvania.Interface.Framework;
using UnityEngine;

namespace Lanvania.Mercury.AI.BehaviorTree
{
	/// <summary>
	/// Picks a random climbable tree and writes it, plus the run-to spot at its first climb-path
	/// waypoint and the trunk radius as the stop offset, into the shared context.
	/// </summary>
	public class PickATree : Behavior
	{
		private IClimbableTreeManager _treeManager;
		private IRandomFactory _randomFactory;
		private Transform _monkeyTransform;

		public PickATree(ILogger logger,
		                 string behaviorName,
		                 IClimbableTreeManager treeManager,
		                 IRandomFactory randomFactory,
		                 Transform monkeyTransform)
			: base(logger, behaviorName)
		{
			_treeManager = treeManager;
			_randomFactory = randomFactory;
			_monkeyTransform = monkeyTransform;
		}

		protected override Status Update()
		{
			List<IClimbable> possibleInteractables = new List<IClimbable>(_treeManager.Climbables);

			IClimbable treeToInteractWith = null;

			// Candidates are drawn at random and dropped when rejected, so each tree is tried at
			// most once and the loop always ends.
			while (treeToInteractWith == null && possibleInteractables.Count > 0)
			{
				int randomTreeIndex = _randomFactory.Next(possibleInteractables.Count);
				treeToInteractWith = possibleInteractables[randomTreeIndex];

				try
				{
					// A missing path or one with no waypoints throws here and the tree is dropped by
					// the catch below.
					var checkFinalWaypoint = treeToInteractWith.ClimbPath.Waypoints[treeToInteractWith.ClimbPath.Waypoints.Length - 1].position;
					var distanceFromTree = _monkeyTransform.position - checkFinalWaypoint;
					// A tree whose last waypoint is within 0.5 units of the monkey counts as
					// already reached and is skipped.
					var isApproachingTree = distanceFromTree.magnitude < 0.5f;
					if (!treeToInteractWith.CurrentlyClimbable || isApproachingTree)
					{
						possibleInteractables.Remove(treeToInteractWith);
						treeToInteractWith = null;
					}
				}
				catch (System.Exception exception) when (exception is System.IndexOutOfRangeException || exception is System.NullReferenceException)
				{
					possibleInteractables.Remove(treeToInteractWith);
					treeToInteractWith = null;
				}
			}

			// The list only empties when every tree was rejected, so a non-empty list means
			// treeToInteractWith was accepted.
			if (possibleInteractables.Count <= 0)
			{
				return Status.Failure;
			}
			else
			{
				var climbPath = treeToInteractWith.ClimbPath;
				if (climbPath == null)
					return Status.Failure;
				
				Context[MonkeyContextKeys.TreeToClimb_IClimbable.ToString()] = treeToInteractWith;

				//we don't want the monkey to run straight to the base of the tree, 
				//clearly, based on what we'll do with climbing it
				//only other option was to make it straight at the upper waypoint in ClimbPath
				var pathLocation = climbPath.Waypoints[0].position;
				Context[MonkeyContextKeys.RunToLocation_Vector3.ToString()] = pathLocation;
				// The trunk radius becomes the arrival offset, so the run stops at the trunk
				// surface rather than its centre.
				Context[MonkeyContextKeys.RunToOffset_Float.ToString()] = treeToInteractWith.TrunkRadius;
				return Status.Success;
			}
		}

		protected override void OnInitialize()
		{
		}

		protected override void OnTerminate()
		{
		}
	}
}
