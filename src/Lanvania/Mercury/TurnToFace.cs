/*
 * Turns the mover toward a context position. OnInitialize reads the target once and cross-fades to
 * a left or right turn animation; Update turns toward it each tick and succeeds once the angle is
 * under 10.
 */
using Lanvania.Interface.Framework;
using Lanvania.Mercury.AI.BehaviorTree;
using Lanvania.Mercury.JungleHabitat;
using UnityEngine;

namespace Lanvania.Mercury
{
	public class TurnToFace : BehaviorParent
	{
		private ICharacterMover _mover;
		private Animator _animator;

		private Vector3 _target;

		public TurnToFace(ILogger logger,
			string behaviorName,
			ICharacterMover mover,
			Animator animator) : base(logger, behaviorName)
		{
			_mover = mover;
			_animator = animator;
		}

		protected override void OnInitialize()
		{
			_target = (Vector3)Context[MonkeyContextKeys.PositionToFace_Vector3.ToString()];
			float angleBetween = _mover.AngleBetween(_target);
			// The angle is split at 180: below it plays TurnLeft, otherwise TurnRight, so 90 turns
			// left and 270 turns right.
			if (angleBetween < 180)
			{
				_animator.CrossFade(MonkeyAnimations.TurnLeft.ToString(), 0.1f);
			}
			else
			{
				_animator.CrossFade(MonkeyAnimations.TurnRight.ToString(), 0.1f);
			}
		}

		protected override Status Update()
		{
			_mover.TurnTowards(_target);
			float angleBetween = _mover.AngleBetween(_target);
			if (angleBetween < 10)
			{

				return Status.Success;
			}
			return Status.Running;
		}

		protected override void OnTerminate()
		{
		}
	}
}
