/*
 * DESCRIPTION:
 *   A placeable item that when hooked up to a volcano will launch bananapults out of the volcano when triggered.
 */
using System;
using UnityEngine;
using Lanvania.Common.Extensions;
using Lanvania.Mercury.Extensions;
using Lanvania.Mercury.JungleHabitat;

namespace Lanvania.Mercury
{
	/// <summary>
	/// Bridges a placement indicator to the event bus. Of all the hook callbacks, only
	/// OnTriggerStay has a body, so loading happens only while a banana bunch overlaps this object.
	/// </summary>
	public class BananapultLoader : IDisposable, IMonoBehaviourHookReceiver 
	{
		private IEventBus _eventBus;
        private IPlacementIndicator _placementIndicator;

		public BananapultLoader(IEventBus eventBus, IPlacementIndicator placementIndicator) 
		{
			_eventBus = eventBus;
            _placementIndicator = placementIndicator;
            // This call runs once, at construction, before any trigger callback can reach this
            // instance.
            _placementIndicator.PreserveCollider(true);
		}

		public void Dispose()
		{
		}

		public void Update()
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

		public void OnTriggerExit(Collider other)
		{
		}

		public void OnTriggerEnter(Collider other)
		{
		}
		
		public void OnTriggerStay(Collider other) 
		{
			// The null check below covers any overlapping object that has no HabitatPlaceableItem
			// hooked to it.
			HabitatPlaceableItem placeableItem = other.gameObject.GetHookReceiver<HabitatPlaceableItem>();
			// Placed is false while the player is still dragging an item. A bunch passing through
			// mid-drag is therefore ignored, and only one that has settled is consumed.
			if (placeableItem != null && placeableItem.PlaceableType == PlaceableType.Banana_Bunch && placeableItem.Placed)
			{
                _placementIndicator.UnOccupied();
                _placementIndicator.Hide();
                // DestroyItem frees and tears down the bunch. OnBananasLoaded is raised
                // afterwards, with a null sender.
                placeableItem.DestroyItem();
                _eventBus.OnBananasLoaded.RaiseEvent(null, new EventArgs());
            }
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
