/*
 * Bobs the object up and down over time by mapping a sine wave onto a height range, keeping x and
 * z fixed.
 */
using UnityEngine;

namespace Lanvania.Mercury.JungleHabitat
{
	public class ShoreBreak : MonoBehaviour
	{
		public float MaxHeight;
		public float MinHeight;
		public float Speed = 1.0f;

		public void Update()
		{
			var unscaledValue = Mathf.Sin(Time.time*Speed);
			var valueFrom = -1;
			var valueTo = 1;
			var scaleFrom = MinHeight;
			var scaleTo = MaxHeight;
			// This maps the sine's -1..1 range onto MinHeight..MaxHeight; for example, Min 0, Max
			// 2 and a sine of 0 give (0+1)/2*2+0 = 1.
			var scaledValue = (unscaledValue - valueFrom)/(valueTo - valueFrom)*(scaleTo - scaleFrom) + scaleFrom;

			transform.position = new Vector3(transform.position.x, scaledValue, transform.position.z);
		}
	}
}
