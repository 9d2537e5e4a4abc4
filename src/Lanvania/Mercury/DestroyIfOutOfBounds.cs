/*
 * DESCRIPTION:
 *   Destroys the object once it has fallen below the habitat.
 */

using System;
using UnityEngine;

namespace Lanvania.Mercury
{
	/// <summary>
	/// Hook receiver whose only behaviour is the height check in Update. Every other callback is
	/// empty.
	/// </summary>
	public class DestroyIfOutOfBounds : IDisposable, IMonoBehaviourHookReceiver
	{
		private GameObject _gameObject;
		
		public DestroyIfOutOfBounds(GameObject gameObject)
		{
			_gameObject = gameObject;
		}

		public void Update()
		{
			// The object's world y is checked every frame against -2. For example, an object at y
			// = -2.5 is destroyed on that frame, while one at exactly -2 is kept.
			if (_gameObject.transform.position.y < -2f)
			{
				GameObject.Destroy(_gameObject);
			}
		}

		public void Dispose()
		{
		}

		public void OnClick()
		{
		}

		public void OnPress()
		{
		}

		public void OnRelease()
		{		
		}

		public void OnMouseDrag()
		{
		}

		public void OnTriggerEnter(Collider other)
		{
		}

		public void OnTriggerExit(Collider other)
		{
		}
		
		public void OnTriggerStay(Collider other) 
		{
		}
		
		public void OnCollisionEnter(Collision collision)
		{
		}
		
		public void OnCollisionExit(Collision collision)
		{
		}
		
		public void OnCollisionStay(Collision collision)
		{
		}
		
		public void OnDrawGizmosSelected()
		{
		}
	}
}
