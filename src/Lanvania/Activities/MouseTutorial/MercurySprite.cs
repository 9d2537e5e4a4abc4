using UnityEngine;

namespace Lanvania.Activities.MouseTutorial
{
	/// <summary>
	/// A sprite of the scene; it is visible while its renderer is on.
	/// </summary>
	public class MercurySprite : MonoBehaviour
	{
		public bool Visible
		{
			get { return GetComponent<Renderer>().enabled; }
		}
	}
}
