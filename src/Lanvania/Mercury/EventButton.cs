/*
 * Adapts an action to the MonoBehaviour hook interface. Only OnClick does anything: it invokes the
 * action given to the constructor. Update, Dispose and every other hook are empty.
 */
using UnityEngine;
using Lanvania.Mercury;
using System;

namespace Lanvania.Mercury
{
	public class EventButton : IDisposable, IMonoBehaviourHookReceiver
	{
		private Action _eventBusCaller;
		
		public EventButton(Action eventBusCaller)
		{
			_eventBusCaller = eventBusCaller;
		}

		public void Update()
		{
		
		}

		public void Dispose()
		{
		
		}

		public void OnClick()
		{
			// The action is stored unchecked, so building with null makes each click throw a
			// NullReferenceException.
			_eventBusCaller.Invoke();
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
