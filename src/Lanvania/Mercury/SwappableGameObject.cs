/*
 * Holds a replaceable object. SwapGameObject copies the old object's transform onto the new one
 * and destroys the old one through the injected instantiator. It then stores the new one and
 * raises GameObjectSwapped.
 */
using UnityEngine;
using Lanvania.Common.Extensions;
using Lanvania.Mercury.Extensions;
using Lanvania.Interface.Framework;
using Lanvania.Interface;

namespace Lanvania.Mercury
{
	public class SwappableGameObject : MonoBehaviour, ISwappableGameObject
	{
		[Zenject.Inject] public IInstantiator Instantiator {get;set;}

		[Zenject.Inject] private ILogger _logger;

		public event System.Action GameObjectSwapped;

		public GameObject GameObject; //<- this will serialize and pass its game object reference; so it came be edited in the game object
		
		public GameObject GetGameObject ()
		{
			return GameObject;
		}

		/// <summary>
		/// Node is this component's own transform, not the held object's.
		/// </summary>
		public Transform Node
		{
			get
			{
				return gameObject.transform;
			}
		}

		public void SwapGameObject(GameObject newGameObject)
		{
			// With no current object, the new one keeps its own transform and a warning is logged.
			// The new object is still stored and the event still fires.
			if(GameObject != null)
			{
				newGameObject.transform.Copy(GameObject.transform);
				Instantiator.Destroy(GameObject);
			}
			else
			{
				_logger.Warning("Unable to find a GameObject to swap "+newGameObject.name+" with. This might be a problem!");
			}

			GameObject = newGameObject;
			GameObjectSwapped.RaiseAction();
		}
	}
}
