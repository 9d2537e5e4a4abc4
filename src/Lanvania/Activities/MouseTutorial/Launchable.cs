using UnityEngine;

namespace Lanvania.Activities.MouseTutorial
{
	/// <summary>
	/// A fruit that the launch node throws along an arc into the blender. A click on it in flight fires its
	/// special ability, once.
	/// </summary>
	public abstract class Launchable : MonoBehaviour
	{
		public float Gravity = 9.8f;

		protected bool _specialAbilityTriggred;

		protected Blender _target;
		private Vector3 _velocity;
		private float _timeLeft;

		/// <summary>
		/// Throws the fruit from where it is so that it falls into the target after flightTime seconds.
		/// </summary>
		public void Launch(Blender target, float flightTime)
		{
			_target = target;
			_timeLeft = flightTime;
			_velocity = (target.transform.position - transform.position) / flightTime + Vector3.up * (0.5f * Gravity * flightTime);
		}

		protected virtual void Update()
		{
			if(_target == null)
			{
				return;
			}
			transform.position += (_velocity + Vector3.down * (0.5f * Gravity * Time.deltaTime)) * Time.deltaTime;
			_velocity += Vector3.down * (Gravity * Time.deltaTime);
			_timeLeft -= Time.deltaTime;
			if(_timeLeft <= 0.0f)
			{
				_target.Collect(this);
				_target = null;
			}
		}

		public void OnMouseDown()
		{
			if(_target == null || _specialAbilityTriggred)
			{
				return;
			}
			_specialAbilityTriggred = true;
			SpecialAbilityTriggered();
		}

		protected abstract void SpecialAbilityTriggered();
	}
}
