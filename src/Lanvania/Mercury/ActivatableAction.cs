/*
 * Turns Activate and Deactivate calls into the Activated and Deactivated callbacks.
 */
using UnityEngine;
using Lanvania.Common.Extensions;

namespace Lanvania.Mercury
{
	public class ActivatableAction : MonoBehaviour, IActivatableUIElement
	{
		public System.Action Activated;
		public System.Action Deactivated;

		private bool _active;

		public void Activate()
		{
			_active = true;
			Activated.RaiseAction();
		}

		public void Deactivate()
		{
			// Deactivated fires only after an Activate, and only once until the next Activate.
			// Activate fires on every call.
			if(!_active) return;
			Deactivated.RaiseAction();
			_active = false;
		}
	}
}
