using UnityEngine;

namespace Lanvania.Activities.MouseTutorial
{
	/// <summary>
	/// A launchable that stops following its normal flight once its special ability fires and sinks
	/// straight down instead.
	/// </summary>
	public class PomegranateDiveBomb : Launchable
	{
		public ParticleSystem _particles;
		public Transform _particleNode;
		public float DiveSpeed = 0.25f;

		/// <summary>
		/// Before the trigger the base flight runs; after it only y changes, by DiveSpeed units per
		/// second, down to the blender's height: there the blender collects it if it is within its
		/// Radius across, else it is removed.
		/// </summary>
		protected override void Update()
		{
			if(!_specialAbilityTriggred)
			{
				base.Update();
			}
			else
			{
				float y = transform.position.y - DiveSpeed * Time.deltaTime;

				transform.position = new Vector3(transform.position.x, y, transform.position.z);

				Vector3 across = transform.position - _target.transform.position;
				if(across.y <= 0.0f)
				{
					across.y = 0.0f;
					if(across.magnitude <= _target.Radius)
					{
						_target.Collect(this);
					}
					else
					{
						Destroy(gameObject);
					}
				}
			}
		}

		/// <summary>
		/// Spawns the effect under _particleNode at local zero, so it moves with the node.
		/// </summary>
		protected override void SpecialAbilityTriggered ()
		{
			ParticleSystem particles = Instantiate(_particles);
			particles.transform.parent = _particleNode;
			particles.transform.localPosition = Vector3.zero;
		}
	}
}
