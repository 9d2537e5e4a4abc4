/*
 * Raycast and coordinate helpers. The instance part wraps an input source to give the mouse's
 * world position on the habitat layer, recomputed on every read. The static part raycasts against
 * single layers and converts between screen pixels and a fixed 800 by 600 space with a top-left
 * origin. It also compares floats within a tolerance. Layers holds the layer numbers the raycasts
 * use.
 */
using Lanvania.Common;
using Lanvania.Interface.Primitives;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Lanvania.Mercury.Utility
{
	public class Utilities
	{
		private Vector3 _worldMousePoint;
		private readonly IInput _input;
		
		public Utilities(IInput input)
		{
			_input = input;
		}

		/// <summary>
		/// Every read casts a new ray from the current mouse position.
		/// </summary>
		public Vector3 WorldMousePoint
		{
			get
			{
				SetWorldMousePoint();
				return _worldMousePoint;
			}
		}

		public static bool InputOverUI()
		{
			// Checks the mouse pointer and also touch id 0, so either one counts as being over UI.
			return EventSystem.current.IsPointerOverGameObject() || EventSystem.current.IsPointerOverGameObject(0);
		}

		public static bool ClickHitsLayer(Vector3 clickPoint, int layer)
		{
			var ray = Camera.main.ScreenPointToRay(clickPoint);
			return RayHitsLayer(ray, layer);
		}

		public static bool RayHitsLayer(Ray ray, int layer, float distance = Mathf.Infinity)
		{
			// A single layer becomes a mask by setting its bit; layer 14 gives 1<<14 = 16384.
			var layerMask = 1 << layer;
			return Physics.Raycast(ray, distance, layerMask);
		}

		public static Vector3 GetImpactPoint(Ray ray, int layer, float distance = Mathf.Infinity)
		{
			var layerMask = 1 << layer;
			RaycastHit hit;
			if (Physics.Raycast(ray, out hit, distance, layerMask))
				return hit.point;
			return Vector3.zero;
		}

		public static Vector3 GetGroundPositionBeneath(Vector3 position)
		{
			// Casts straight down from 100 units above the position, so ground up to 100 units
			// higher is still found.
			var ray = new Ray(position + Vector3.up * 100, Vector3.up * -1);
			return GetImpactPoint(ray, Layers.HABITAT);
		}

		public static Point ILScreenPosition(Vector2 screenPosition)
		{
			// Maps pixels into the 800x600 space with y flipped to grow downward; on a 1600x1200
			// screen, (400,300) becomes (200,450).
			var ilScreenX = 800 * (screenPosition.x/Screen.width);
			var ilScreenY = 600 * (Screen.height - screenPosition.y)/Screen.height;

			return new Point(ilScreenX, ilScreenY);
		}

		public static Vector2 ActualScreenPosition(Point ilScreenPosition)
		{
			// The inverse of ILScreenPosition: it scales back to pixels and flips y back to a
			// bottom-up origin.
			var unityScreenX = (Screen.width*(ilScreenPosition.X/800));
			var unityScreenY = Screen.height - (Screen.height*(ilScreenPosition.Y/600));

			return new Vector2((float) unityScreenX, (float) unityScreenY);
		}

		private void SetWorldMousePoint()
		{
			// Only a left-button press over UI yields zero; merely hovering over UI still raycasts
			// into the world.
			if (InputOverUI() && _input.GetMouseButtonDown(0))
			{
				_worldMousePoint = Vector3.zero;
			}
			else
			{
				_worldMousePoint = GetClickOnLayer(Layers.HABITAT);
			}
		}

		private Vector3 GetClickOnLayer(int layer)
		{
			var ray = Camera.main.ScreenPointToRay(_input.MousePosition);
			// The nearest hit; Vector3.zero when nothing is hit.
			return GetImpactPoint(ray, layer);
		}

		/// <summary>
		/// The tolerance is inclusive: values exactly acceptableDifference apart count as equal.
		/// </summary>
		public static bool ApproximatelyEqual(float value1, float value2, float acceptableDifference = 0.0001f)
		{
			return Mathf.Abs(value1 - value2) <= acceptableDifference;
		}
	}

	public class Layers
	{
		/// <summary>
		/// Layer indices that the raycast helpers turn into bit masks.
		/// </summary>
		public const int HABITAT = 14;
		public const int GUI = 15;
	}
}
