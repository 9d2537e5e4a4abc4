/*
 * Logs the triangle count of the object's mesh at start, computed as its index count divided by
 * three.
 */
using UnityEngine;

namespace Lanvania.Mercury.Utility
{
	[RequireComponent(typeof(MeshFilter))]
	public class TriCounter : MonoBehaviour
	{
		public void Start()
		{
			var triCount = GetComponent<MeshFilter>().mesh.triangles.Length/3;
			Debug.Log("Tri count for " + name + ": " + triCount);
		}
	}
}
