/*
 * Feeds game events into the monkey's behavior-tree AI. Handlers write flags and object lists into
 * the AI's Context under MonkeyContextKeys names, and most then call Reevaluate so the tree
 * reconsiders its choice. Update ticks the AI. The banana, hut and instrument lists are fetched
 * from Context and changed in place, so they must already be stored there as List<GameObject>; the
 * AI factory seeds them. Texture and color requests also change the monkey material directly.
 * Dispose disposes the AI and unsubscribes the method handlers.
 */
using System;
using System.Collections.Generic;
using Lanvania.Interface.Framework;
using UnityEngine;
using Zenject;
using Lanvania.Mercury.JungleHabitat;

namespace Lanvania.Mercury
{
	public class HabitatMonkeyController : IDisposable, IMonoBehaviourHookReceiver
	{
		private IEventBus _eventBus;
		private IRewardGameTimer _rewardGameTimer;
		private IAI _ai;

	    private Material _monkeyMaterial;

		private ActivatableAction _customizerAction;
			
		public HabitatMonkeyController(
	        IEventBus eventBus,
			IRewardGameTimer rewardGameTimer,
			IAI ai,
			Material monkeyMaterial,
            [Inject("Customizer")] ActivatableAction customizerAction)
		{
			_eventBus = eventBus;
			_rewardGameTimer = rewardGameTimer;
			_ai = ai;
			_monkeyMaterial = monkeyMaterial;
		    _customizerAction = customizerAction;
			
			// Timer signals only set Context flags that the tree's time checks read, then force a
			// Reevaluate so the change is considered at once rather than on a later pass.
			_rewardGameTimer.Warning += () =>
			{
				ai.Context[MonkeyContextKeys.TimeWarning_Bool.ToString()] = true;
				ai.Reevaluate();
			};

			_rewardGameTimer.OutOfTime += () =>
			{
				ai.Context[MonkeyContextKeys.TimeToLeave_Bool.ToString()] = true;
				ai.Reevaluate();
			};

			_eventBus.OnItemBeingPlaced += ItemBeingPlaced;
			_eventBus.OnItemPlaced += ItemPlaced;
			// When all items are placed, the flag flips back to true without a Reevaluate, unlike
			// most other handlers.
			_eventBus.OnAllItemsPlaced += (s, e) => { _ai.Context[MonkeyContextKeys.NoItemBeingPlaced_Bool.ToString()] = true; };
			_eventBus.OnPlaceableItemSold += PlaceableItemSold;
			_eventBus.OnBananaFired += BananaFired;
			_eventBus.OnPlaceableItemPurchased += ItemPuchased;

			_eventBus.OnSetMonkeyTextureRequested += SetMonkeyTextureRequested;
			_eventBus.OnSetMonkeyColorRequested += SetMonkeyColorRequested;

			// Opening and closing the customizer toggles IsBeingCustomized, which gates the
			// cooperate-for-customization branch.
			_customizerAction.Activated += MonkeyCustomizationStarted;
			_customizerAction.Deactivated += MonkeyCustomizationEnded;
			// Texture and color requests each have two handlers: one changes the material, and the
			// other raises CustomizationOccured, which hat equips raise as well.
			_eventBus.OnHatEquipped += CustomizationOccured;
			_eventBus.OnSetMonkeyTextureRequested += CustomizationOccured;
			_eventBus.OnSetMonkeyColorRequested += CustomizationOccured;
		}

		private void ItemPuchased(object sender, IDEventArgs e)
		{
			// Only the instruments' IDs set the just-purchased flag, and no reevaluation is forced here,
			// so the tree sees it on its next pass.
			if (e.ID == (int)PlaceableType.Bongos || e.ID == (int)PlaceableType.Piano)
			{
				_ai.Context[MonkeyContextKeys.InstrumentJustPurchased_Bool.ToString()] = true;
			}
		}

		private void CustomizationOccured(object sender, System.EventArgs e)
		{
			_ai.Context[MonkeyContextKeys.CustomizationOccured_Bool.ToString()] = true;
			_ai.Reevaluate();
		}

		public void Dispose()
		{
			_ai.Dispose();

			_eventBus.OnItemBeingPlaced -= ItemBeingPlaced;
			_eventBus.OnItemPlaced -= ItemPlaced;
			_eventBus.OnPlaceableItemSold -= PlaceableItemSold;
			_eventBus.OnBananaFired -= BananaFired;
			_eventBus.OnPlaceableItemPurchased -= ItemPuchased;
			_eventBus.OnSetMonkeyTextureRequested -= SetMonkeyTextureRequested;
			_eventBus.OnSetMonkeyColorRequested -= SetMonkeyColorRequested;
			_eventBus.OnHatEquipped -= CustomizationOccured;
			_eventBus.OnSetMonkeyTextureRequested -= CustomizationOccured;
			_eventBus.OnSetMonkeyColorRequested -= CustomizationOccured;
			_customizerAction.Activated -= MonkeyCustomizationStarted;
			_customizerAction.Deactivated -= MonkeyCustomizationEnded;
		}

		public void Update()
		{
			// Guards Tick in case no AI was injected.
			if (_ai != null)
			{
				_ai.Tick();
			}
		}

		/// <summary>
		/// The fired banana joins the same list that ItemPlaced fills with banana bunches, so the
		/// eat branch can target either kind.
		/// </summary>
		private void BananaFired(object sender, BananaFiredEventArgs e)
		{
			((List<GameObject>)_ai.Context[MonkeyContextKeys.Bananas_ListGameObject.ToString()]).Add(e.Banana);
			_ai.Reevaluate();
		}

		/// <summary>
		/// Picking an item up clears NoItemBeingPlaced, which the sit-down branch requires, and
		/// drops a hut or instrument from its list until ItemPlaced adds it back.
		/// </summary>
		private void ItemBeingPlaced(object sender, PlaceableItemArgs e)
		{
			_ai.Context[MonkeyContextKeys.NoItemBeingPlaced_Bool.ToString()] = false;

			//situations when monkey cannot climb trees (when there are huts around)
			ItemUnavailable(e.Item);
		}

		/// <summary>
		/// Only banana bunches, huts, pianos and bongos have a list; any other type leaves ctx
		/// null, so nothing is added and no Reevaluate happens.
		/// </summary>
		private void ItemPlaced(object sender, PlaceableItemArgs e)
		{
			//add it to corresponding behavior candidates
			List<GameObject> ctx = null;
			
			if (e.Item.PlaceableType == PlaceableType.Banana_Bunch)
			{
				ctx = (List<GameObject>)_ai.Context[MonkeyContextKeys.Bananas_ListGameObject.ToString()];
				}
				else if (e.Item.PlaceableType == PlaceableType.Hut)
				{
					ctx = (List<GameObject>)_ai.Context[MonkeyContextKeys.Huts_ListGameObjects.ToString()];
				}
				else if (e.Item.PlaceableType == PlaceableType.Piano || e.Item.PlaceableType == PlaceableType.Bongos)
				{
					ctx = (List<GameObject>)_ai.Context[MonkeyContextKeys.Instruments_ListGameObjects.ToString()];
				}
		
			// An item already in its list is not added again and triggers no Reevaluate.
			if (ctx != null && !ctx.Contains(e.Item.GameObject))
			{
				ctx.Add(e.Item.GameObject);
				_ai.Reevaluate();
			}
		}

		/// <summary>
		/// Shared removal path for items being moved (ItemBeingPlaced) or sold (PlaceableItemSold).
		/// </summary>
		private void ItemUnavailable(HabitatPlaceableItem item)
		{
			List<GameObject> ctx = null;

			if (item.PlaceableType == PlaceableType.Hut)//situations when monkey cannot climb trees (when there are huts around)
			{
				ctx = (List<GameObject>)_ai.Context[MonkeyContextKeys.Huts_ListGameObjects.ToString()];
			}
			else if (item.PlaceableType == PlaceableType.Piano || item.PlaceableType == PlaceableType.Bongos)
			{
				ctx = (List<GameObject>)_ai.Context[MonkeyContextKeys.Instruments_ListGameObjects.ToString()];
			}
			else if (item.PlaceableType == PlaceableType.FlintRock || item.PlaceableType == PlaceableType.Tree_2 || item.PlaceableType == PlaceableType.Tree_3)
			{
				// Rocks and the two tree types own no list, but they still force a Reevaluate.
				_ai.Reevaluate();
			}

			// Reevaluate runs only when something was actually removed; for example, a hut being
			// placed for the first time is not yet listed and causes none.
			if (ctx != null && ctx.Contains(item.GameObject))
			{
				ctx.Remove(item.GameObject);
				_ai.Reevaluate();
			}
		}

		private void PlaceableItemSold(object sender, PlaceableItemSoldArgs e)
		{
			ItemUnavailable(e.Item);
		}

		private void MonkeyCustomizationStarted()
		{
			_ai.Context[MonkeyContextKeys.IsBeingCustomized_Bool.ToString()] = true;
			_ai.Reevaluate();
		}

		private void MonkeyCustomizationEnded()
		{
			_ai.Context[MonkeyContextKeys.IsBeingCustomized_Bool.ToString()] = false;
			_ai.Reevaluate();
		}

	    /// <summary>
	    /// Writes straight to the injected Material, so every renderer using that Material changes.
	    /// </summary>
	    private void SetMonkeyTextureRequested(object sender, MonkeyTextureSelectedArgs e)
	    {
			_monkeyMaterial.mainTexture = e.Pattern;
	    }

	    private void SetMonkeyColorRequested(object sender, MonkeyColorSelectedArgs e)
	    {
			_monkeyMaterial.color = e.Color;
	    }

		/// <summary>
		/// These callbacks do nothing; the controller acts only through events and Update.
		/// </summary>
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

		public void OnTriggerEnter(Collider collider)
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
