/*
 * Linear range remapping: Map carries a value from one range to another, and InverseMap does the
 * same with the target range reversed. The three-argument forms take a ready-made fraction.
 */
namespace Lanvania.Mercury.Utility
{
	public static class RatioMapping
	{
		public static float Map(float position, float minA, float maxA, float minB, float maxB)
		{
			// If minA equals maxA this divides by zero, giving infinity or NaN.
			var percentage = (position - minA)/(maxA - minA);
			return (maxB - minB)*percentage + minB;
		}

		public static float InverseMap(float position, float minA, float maxA, float minB, float maxB)
		{
			var percentage = (position - minA)/(maxA - minA);
			// For example, position 2.5 in 0..10 mapped onto 0..100 gives a fraction of 0.25 and a
			// result of 75.
			return maxB - (maxB - minB)*percentage;
		}

		public static float Map(float percentage, float min, float max)
		{
			return (max - min)*percentage + min;
		}

		public static float InverseMap(float percentage, float min, float max)
		{
			return max - (max - min)*percentage;
		}
	}
}
