using UnityEngine;

/// <summary>
///     Flags an object as static
/// </summary>
public class StaticFlag : MonoBehaviour
{
	//Will help us identify static meshes in the habitats for the purpose of updating them as needed
}
