/*
 * A sprite holding an inspector-assigned hidden object, which GetHiddenObject returns.
 */
using UnityEngine;
using Lanvania.Activities.MouseTutorial;

public class RevealHiddenObjectSprite : MercurySprite, IRevealHiddenObjectSprite
{
	public GameObject HiddenObject;

	public GameObject GetHiddenObject ()
	{
		return HiddenObject;
	}
}
