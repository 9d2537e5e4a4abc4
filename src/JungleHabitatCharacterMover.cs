/*
 * Replaces the base mover's grounded test with a height check: the character counts as grounded
 * while below y 0.4.
 */
using UnityEngine;
using Lanvania.Mercury;

public class JungleHabitatCharacterMover : CharacterMover
{
	public JungleHabitatCharacterMover(Lanvania.Interface.Framework.ILogger logger, CharacterController controller, Transform transform)
		:base(logger, controller, transform)
	{
		
	}

	protected override bool IsGrounded()
	{
		return _transform.position.y < 0.4f ? true : false;
	}
}
