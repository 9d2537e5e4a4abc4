using UnityEngine;

namespace Lanvania.Activities.MouseTutorial
{
	/// <summary>
	/// A sprite the player clicks: it takes clicks only while visible.
	/// </summary>
	public class MercuryUIButtonSprite : MercurySprite
	{
		public virtual void Update()
		{
			GetComponent<Collider>().enabled = Visible;
		}
	}
}
