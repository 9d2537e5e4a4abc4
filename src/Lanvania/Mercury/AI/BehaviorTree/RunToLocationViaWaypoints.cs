/*
 * Asks the path finder for a route to the context destination and follows it waypoint by waypoint,
 * reusing the straight-run Update by pointing _runToLocation at the next waypoint. PathSet, the
 * FindPath callback, marks when a path is set; until then an empty path is waited on for up to
 * MAX_CALCULATION_TIME seconds, then Failure.
 */
using Lanvania.Interface.Framework;
using Lanvania.Unity3D.SimplyAStar;
using UnityEngine;


namespace Lanvania.Mercury.AI.BehaviorTree
{
	public class RunToLocationViaWaypoints : RunStraightToLocation
	{
		protected IPathFinder _pathFinder;
		private const float MAX_CALCULATION_TIME = 0.2f;

		private bool _newPathSet;

		private float _calculationTime;
		
		protected Vector3 _targetLocation;


		public RunToLocationViaWaypoints(ILogger logger, 
			string behaviorName, 
			Animator animator, 
			ICharacterMover mover, 
			IPathFinder pathFinder) : base(logger, behaviorName, animator, mover)
		{
			_pathFinder = pathFinder;
		}

		protected override void OnInitialize()
		{
			base.OnInitialize();


			if (_runToLocation == Vector3.zero)
			{
				return;
			}

			CalculatePath(_runToLocation);
		}

		protected override Status Update()
		{
			if (!_newPathSet)
			{
				_calculationTime += Time.deltaTime;
				if (_pathFinder.Path.Count <= 0)
				{
					if (_calculationTime > MAX_CALCULATION_TIME)
					{
						return Status.Failure;
					}
					return Status.Running;
				}
			}

			// This should remove waypoints quickly on the same frame that we reach them.
			while (_pathFinder.Path.Count > 0 && _mover.AtIgnoreY(_pathFinder.Path[0], _runToOffset))
			{
				_pathFinder.Path.RemoveAt(0);
			}

			if (_pathFinder.Path.Count <= 0)
			{
				// With every waypoint consumed, success depends on being within the offset of the
				// final target rather than of the last waypoint.
				return PathExhausted();
			}

			_runToLocation = _pathFinder.Path[0];
			Status status = base.Update();
			if (status == Status.Success)
			{
				_logger.Error("The parent of this behavior should only return running or failure.");
			}
			return status;
		}

		private Status PathExhausted()
		{
			if (_mover.AtIgnoreY(_targetLocation, _runToOffset))
			{
				return Status.Success;
			}
			return Status.Failure;
		}

		protected void CalculatePath(Vector3 targetLocation)
		{
			// The flag and timer are cleared before FindPath, so a callback invoked during that
			// call is not overwritten afterward.
			_targetLocation = targetLocation;
			_newPathSet = false;
			_calculationTime = 0;
			_pathFinder.FindPath(_mover.Transform.position, _targetLocation, PathSet);
		}

		private void PathSet(bool set)
		{
			_newPathSet = set;
		}
	}
}
