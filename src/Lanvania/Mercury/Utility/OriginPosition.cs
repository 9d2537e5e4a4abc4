/*
 * Converts points between screen coordinates with the origin at the center and with the origin at
 * the lower-left corner. It shifts x and y by half the screen size and passes z through unchanged.
 * Each direction has a Vector3 and a Vector2 overload that apply the same offset.
 */
using UnityEngine;

namespace Lanvania.Mercury.Utility
{
	public class OriginPosition
	{
		public static Vector3 OriginCenterToOriginLowerLeft(Vector3 point, int screenWidth, int screenHeight)
		{
			// For example, on an 800x600 screen the center point (0,0) becomes (400,300).
			return new Vector3(point.x + screenWidth * 0.5f, point.y + screenHeight * 0.5f, point.z);
		}

		public static Vector2 OriginCenterToOriginLowerLeft(Vector2 point, int screenWidth, int screenHeight)
		{
			return new Vector2(point.x + screenWidth * 0.5f, point.y + screenHeight * 0.5f);
		}

		public static Vector3 OriginLowerLeftToOriginCenter(Vector3 point, int screenWidth, int screenHeight)
		{
			return new Vector3(point.x - screenWidth * 0.5f, point.y - screenHeight * 0.5f, point.z);
		}

		public static Vector2 OriginLowerLeftToOriginCenter(Vector2 point, int screenWidth, int screenHeight)
		{
			return new Vector2(point.x - screenWidth * 0.5f, point.y - screenHeight * 0.5f);
		}
	}
}
