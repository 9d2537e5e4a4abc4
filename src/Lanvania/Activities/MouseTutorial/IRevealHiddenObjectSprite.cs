/*
 * Returns the Unity game object of the hidden object behind a reveal sprite.
 */
using UnityEngine;

namespace Lanvania.Activities.MouseTutorial
{
	public interface IRevealHiddenObjectSprite
	{
		GameObject GetHiddenObject();
	}
}
