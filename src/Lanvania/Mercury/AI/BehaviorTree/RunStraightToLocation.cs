/*
 * Reads a destination and a stopping offset from the tree context at initialization and starts the
 * running animation, then moves straight toward the destination on each tick once that animation
 * is current. Success comes when the mover is within the offset, ignoring height.
 */
using UnityEngine;
using Lanvania.Interface.Framework;
using Lanvania.Mercury.JungleHabitat;

namespace Lanvania.Mercury.AI.BehaviorTree
{
	public class RunStraightToLocation : Behavior
	{
		protected Animator _animator;
		protected ICharacterMover _mover;

		private bool _triggerSet;

		protected Vector3 _runToLocation;
		protected float _runToOffset;

		public RunStraightToLocation(ILogger logger, string behaviorName, Animator animator, ICharacterMover mover)
			: base(logger, behaviorName)
		{
			_animator = animator;
			_mover = mover;
		}

		protected override void OnInitialize()
		{
			_runToLocation = Vector3.zero;
			if (Context.ContainsKey(MonkeyContextKeys.RunToLocation_Vector3.ToString()))
			{
				_runToLocation = (Vector3)(Context[MonkeyContextKeys.RunToLocation_Vector3.ToString()]);
			}
			if (Context.ContainsKey(MonkeyContextKeys.RunToOffset_Float.ToString()))
			{
				_runToOffset = (float)Context[MonkeyContextKeys.RunToOffset_Float.ToString()];
			}
			else
			{
				_runToOffset = 0;
			}


			// A zero vector stands for no destination, so a context value at exactly the origin is
			// treated the same and Update returns Failure.
			if (_runToLocation == Vector3.zero)
			{
				Debug.LogError("Initializing Behavior RunStraightToLocation, but no destination was set in the Context.");
				return;
			}

			if (!_mover.AtIgnoreY(_runToLocation, _runToOffset))
			{
				_animator.CrossFade(MonkeyAnimations.Running.ToString(), 0.1f, 0, 0f);
			}
		}

		protected override Status Update()
		{
			if (_runToLocation == Vector3.zero)
			{
				return Status.Failure;
			}
			else
			{

				if (_mover.AtIgnoreY(_runToLocation, _runToOffset))
				{
					// The context offset is reset to zero once reached, so a later run reading the
					// key without a new offset gets 0.
					Context[MonkeyContextKeys.RunToOffset_Float.ToString()] = 0f;
					return Status.Success;
				}

				// No movement happens until layer 0's current state is Running, so the mover waits
				// out the cross-fade.
				if (!_animator.GetCurrentAnimatorStateInfo(0).IsName(MonkeyAnimations.Running.ToString()))
					return Status.Running;

				_mover.MoveTowards(_runToLocation);

				return Status.Running;
			}
		}

		protected override void OnTerminate()
		{
			_runToLocation = Vector3.zero;
		}

	}
}
