using UnityEngine;

namespace Lanvania.Activities.MouseTutorial
{
	/// <summary>
	/// Celebrates with a copy of the fireworks effect where this object stands.
	/// </summary>
	public class FireworksCelebration : MonoBehaviour, ICelebration
	{
		public ParticleSystem Fireworks;

		public void Celebrate()
		{
			Instantiate(Fireworks, transform.position, Quaternion.identity);
		}
	}
}
