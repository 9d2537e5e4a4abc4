/*
 * DESCRIPTION:
 *   An object that can be placed in the playable space in the jungle habitat.
 */

using System;
using System.Collections.Generic;
using Lanvania.Common.Extensions;
using Lanvania.Interface.Framework;
using Lanvania.Interface.Primitives;
using Lanvania.Mercury.Extensions;
using Lanvania.Mercury.Utility;
using UnityEngine;
using Zenject;

namespace Lanvania.Mercury.JungleHabitat
{
	/// <summary>
	/// Has two forms. One is a static object taken from its placement indicator; the other is a
	/// dynamic prefab instance that exists only while the item is dragged. In order: OnClick calls
	/// StartPlacing, the player drags, then OnRelease or mouse-up calls FinishPlacing to pick a
	/// target. DoLerpPlacing animates there, and ReleasePlacing restores the static form.
	/// </summary>
	public class HabitatPlaceableItem : IDisposable, IMonoBehaviourHookReceiver, IPauseable, ISellable
	{
		/// <summary>
		/// Each frame covers half the remaining distance. A gap of 1 shrinks to 0.5, 0.25 and so
		/// on, dropping under TOLERANCE after five frames (0.03125), when the item snaps.
		/// </summary>
		private const float POSITION_LERP_RATE = 0.5f;
		private const float ROTATION_LERP_RATE = 0.5f;
		private const float SCALE_LERP_RATE = 0.5f;
		private const float TOLERANCE = 0.05f;
		
		private IEventBus _eventBus;
		private IAnalytics _analytics;
		private IPlaceableItemsManager _placeableItemsManager;
		
		private PlaceableType _placeableType;
		private ISellbackManager _sellbackManager;
		private ILogger _logger;
		private IItemManager _itemManager;
		private IRewardGameTimer _rewardGameTimer;
		private ActivatableAction _customizerOpenAction;

		/// <summary>
		/// This flag is false only for huts, and only during a monkey swing.
		/// </summary>
		private bool _placeable = true;

		private GameObject _staticGameObject;
		private GameObject _dynamicGameObject;
		
		private bool _paused;
		private bool _destroyed;
		
		/// <summary>
		/// Matching free indicators the dragged item has entered during the current drag.
		/// FinishPlacing picks the last one.
		/// </summary>
		private List<IJungleHabitatPlacementIndicator> _newPlacementIndicators;
		
		/// <summary>
		/// The indicator currently holding the item. It stays null until the item first settles on
		/// one.
		/// </summary>
		private IJungleHabitatPlacementIndicator _placementIndicator;
		private IPlacement _lerpToPlacement;
		/// <summary>
		/// The ground point beneath the start position. FinishPlacing falls back to it when the
		/// item has no indicator at all.
		/// </summary>
		private IPlacement _spawnPlacement;          
		
		private Vector3 _mouseDownPosition;

		private bool _thisBeingPlaced;
		/// <summary>
		/// Set just before this item raises OnItemBeingPlaced, so that its own handler can tell the
		/// event apart from one raised by another item.
		/// </summary>
		private bool _thisSentPlacingEvent;
		private bool _lerpPlacing;
		/// <summary>
		/// Swallows the release that ends the very click which started placing.
		/// </summary>
		private bool _initialPlacementPress;
		private bool _dragging;
		/// <summary>
		/// True when placing began by picking up an existing item, and false for a purchase. Only
		/// moves are reported to analytics.
		/// </summary>
		private bool _movingItem;

		private Vector3 _startPosition;
		private Quaternion _startRotation;
		private Vector3 _startScale;

		private IMonoBehaviourHookFactory _hookFactory;
		private IStorePrefabFactory _prefabFactory;
		private IPlaceableItemFactory _factory;
		private IInput _input;
		private Utilities _utilities;

		public HabitatPlaceableItem(IEventBus eventBus, IInput input, Utilities utilities, IAnalytics analytics, IPlaceableItemsManager placeableItemsManager, ILogger logger, IMonoBehaviourHookFactory hookFactory, IStorePrefabFactory prefabFactory, IPlaceableItemFactory placeableItemFactory, PlaceableType placeableType, Vector3 startPosition, Quaternion startRotation, Vector3 startScale, ISellbackManager sellbackManager, [Inject("Store")] IItemManager itemManager, [Inject("Customizer")] ActivatableAction customizerOpenAction, IRewardGameTimer rewardGameTimer) 
		{
			// save injected properties
			_utilities = utilities;
			_factory = placeableItemFactory;
			_input = input;
			_eventBus = eventBus;
			_analytics = analytics;
			_placeableItemsManager = placeableItemsManager;
			_logger = logger;
			_prefabFactory = prefabFactory;
			_hookFactory = hookFactory;
			_placeableType = placeableType;
			_startScale = startScale;
			_sellbackManager = sellbackManager;
			_itemManager = itemManager;
			_rewardGameTimer = rewardGameTimer;
			_customizerOpenAction = customizerOpenAction;
			_startRotation = startRotation;
			_startPosition = startPosition;
			_spawnPlacement = new Placement(Utilities.GetGroundPositionBeneath(startPosition));
			_newPlacementIndicators = new List<IJungleHabitatPlacementIndicator>();

			_eventBus.OnPlacementIndicatorClicked += PlacementIndicatorClicked;
			_eventBus.OnItemBeingPlaced += ItemBeingPlaced;
			_eventBus.OnMonkeySwingStarted += MonkeySwingStarted;
			_eventBus.OnMonkeySwingEnded += MonkeySwingEnded;
			
			// Opening the customizer pauses the item, and closing it unpauses it.
			customizerOpenAction.Activated += Pause;
			customizerOpenAction.Deactivated += Unpause;
			
			// Running out of time sets the same pause flag, which the customizer's Unpause can
			// later clear.
			_rewardGameTimer.OutOfTime += OutOfTime;
		}
		
		public GameObject GameObject
		{
			get
			{
				// DestroyStatic only deactivates the static object and never clears this field.
				// While the item is dragged, this property still returns the inactive object.
				return _staticGameObject;
			}
		}
		
		public PlaceableType PlaceableType
		{
			get
			{
				return _placeableType;
			}
		}
		
		public bool Placed
		{
			get
			{
				// Placed is true whenever the item is not being placed, including before its first
				// placement.
				return !_thisBeingPlaced;
			}
		}
		
		public int Price
		{
			get
			{
				return _itemManager.FetchData((int)this.PlaceableType).Price;
			}
		}
		
		/// <summary>
		/// Dispose does nothing unless DestroyItem has run, so a live item keeps its event
		/// subscriptions.
		/// </summary>
		public void Dispose()
		{
			if (_destroyed)
				DisposeForRealzz();
		}
		
		public virtual void DisposeForRealzz()
		{
			_eventBus.OnPlacementIndicatorClicked -= PlacementIndicatorClicked;
			_eventBus.OnItemBeingPlaced -= ItemBeingPlaced;
			_eventBus.OnMonkeySwingStarted -= MonkeySwingStarted;
			_eventBus.OnMonkeySwingEnded -= MonkeySwingEnded;
			_customizerOpenAction.Activated -= Pause;
			_customizerOpenAction.Deactivated -= Unpause;
			_rewardGameTimer.OutOfTime -= OutOfTime;
		}
		
		public void DestroyItem()
		{
			// Order matters. The item is flagged destroyed first, so ReleasePlacing will skip
			// SwitchToStatic; then the indicator is freed, both objects are removed, the manager
			// is told, and the item unsubscribes.
			_destroyed = true;
			
			if (_placementIndicator != null)
			{
				_placementIndicator.UnOccupied();
			}
			
			DestroyStatic();
			DestroyDynamic();
			_placeableItemsManager.ItemDestroyed(this);
			
			Dispose();
		}
				
		public void Update() 
		{
			DoLerpPlacing();
			
			// Mouse-up is polled from input, so a drag still ends on a mouse-up that never arrives
			// as an OnRelease callback.
			if (_dragging && _input.GetMouseButtonUp(0))
			{
				_dragging = false;
			
				FinishPlacing();
			}
		}
		
		private void DoLerpPlacing()
		{
			if (_lerpPlacing)
			{
				Transform dynTransform = _dynamicGameObject.transform;
				
				dynTransform.position = Vector3.Lerp(dynTransform.position, _lerpToPlacement.Position, POSITION_LERP_RATE);
				dynTransform.rotation = Quaternion.Lerp(dynTransform.rotation, _lerpToPlacement.Rotation, ROTATION_LERP_RATE);
				dynTransform.localScale = Vector3.Lerp(dynTransform.localScale, _lerpToPlacement.Scale, SCALE_LERP_RATE);
				
				// Rotation is measured in degrees by Quaternion.Angle and held to the same 0.05
				// tolerance as position and scale.
				float positionDistance = (dynTransform.position - _lerpToPlacement.Position).magnitude;
				float rotationAngle = Quaternion.Angle(dynTransform.rotation, _lerpToPlacement.Rotation);
				float scaleDistance = (dynTransform.localScale - _lerpToPlacement.Scale).magnitude;
				
				if (positionDistance < TOLERANCE && rotationAngle < TOLERANCE && scaleDistance < TOLERANCE)
				{
					_lerpPlacing = false;
					
					dynTransform.position = _lerpToPlacement.Position;
					dynTransform.rotation = _lerpToPlacement.Rotation;
					dynTransform.localScale = _lerpToPlacement.Scale;
					
					// Every overlapped indicator is freed first, and then the chosen one is marked
					// occupied again. FinishPlacing took the chosen one from the same list, so the
					// order matters.
					foreach (IJungleHabitatPlacementIndicator placementIndicator in _newPlacementIndicators)
					{
						placementIndicator.UnOccupied();
					}
					
					if (_placementIndicator != null)
					{
						_placementIndicator.Occupied();
					}

					// The comparison is by reference. A return to the spawn point leaves the item
					// in placing mode, and because the spawn point is only chosen when the item
					// has no indicator, the next item to start placing will sell this one.
					if (_lerpToPlacement != _spawnPlacement)
					{
						ReleasePlacing();
					}
				}
			}
		}
		
		public void OnMouseDrag()
		{
			// Drags are ignored if the mouse has not moved since the click, if no dynamic object
			// exists, or if the pointer is over UI.
			if (   _input.MousePosition == _mouseDownPosition || 
			       _dynamicGameObject == null ||
			       Utilities.InputOverUI())
			{
				return;
			}
			
			_initialPlacementPress = false;
			
			if (_thisBeingPlaced && !_paused)
			{
				if (_placementIndicator != null)
				{
					_placementIndicator.EnableCollider();
				}
				
				_dragging = true;

				Vector3 worldMousePoint = _utilities.WorldMousePoint;
				
				// A world point of Vector3.zero is treated as no hit, and the item keeps its last
				// position.
				if (worldMousePoint != Vector3.zero)
				{
					_dynamicGameObject.transform.position = _utilities.WorldMousePoint;
				}
			}
		}
	
		public void OnRelease()
		{
			// The first release after the click that started placing is swallowed, so the item
			// stays held until it is dragged or clicked and released again.
			if (_initialPlacementPress)
			{
				_initialPlacementPress = false;
			} 
			else if (_thisBeingPlaced)
			{
				FinishPlacing();
			}
						
			_dragging = false;
		}

		public void OnTriggerEnter(Collider other)
		{
			if (!_thisBeingPlaced)
			{
				return;
			}

			JungleHabitatPlacementIndicator placementIndicator = IndicatorFromCollider(other);

			if (placementIndicator == null)
			{
				return;
			}

			// Only a free indicator of the same type counts. The item's current indicator is
			// marked occupied but is not added to the candidate list.
			if (placementIndicator.PlaceableType == PlaceableType && !placementIndicator.IsOccupied)
			{
				if (placementIndicator != _placementIndicator)
				{
					_newPlacementIndicators.Add(placementIndicator);
				}

				placementIndicator.Occupied();

				if (_newPlacementIndicators.Count > 1)
				{
					_logger.Warning("PlaceableItem is colliding with multiple PlacementIndicators.");
				}
			}
		}

		public void OnTriggerExit(Collider other)
		{
			if (!_thisBeingPlaced)
			{
				return;
			}

			JungleHabitatPlacementIndicator placementIndicator = IndicatorFromCollider(other);

			if (placementIndicator == null)
			{
				return;
			}
			
			// don't unoccupy if the indicator is occupied by another placeable instance.
			if (_newPlacementIndicators.Remove(placementIndicator) || placementIndicator == _placementIndicator) 
			{
				// The item's own current indicator is freed on exit, even though it was never in
				// the list.
				placementIndicator.UnOccupied();
			}
		}
		
		public void OnClick() 
		{
			// The press position is recorded so OnMouseDrag can ignore a press that has not moved.
			_mouseDownPosition = _input.MousePosition;
			
			if (   !_thisBeingPlaced && 
			       !_paused && 
			       _placeable &&
			       !Utilities.InputOverUI())
			{
				_initialPlacementPress = true;
				StartPlacing(false);
			}
		}

		public void OnPress()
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
		
		private JungleHabitatPlacementIndicator IndicatorFromCollider(Collider collider)
		{
			return collider.gameObject.GetHookReceiver<JungleHabitatPlacementIndicator>();
		}
		
		public void StartPlacing(bool purchase)
		{
			_movingItem = !purchase;
			_lerpPlacing = false;
			// Each placement starts with a fresh candidate list.
			_newPlacementIndicators = new List<IJungleHabitatPlacementIndicator>();
			
			SwitchToDynamic();
			
			_thisBeingPlaced = true;
			// This flag is set before the event is raised, so when this item's ItemBeingPlaced
			// handler receives its own event it clears the flag without selling or releasing
			// itself.
			_thisSentPlacingEvent = true;
			
			_eventBus.OnItemBeingPlaced.RaiseEvent(null, new PlaceableItemArgs(this));
		}
		
		private void FinishPlacing()
		{
			// With no new overlaps, the item returns to its current indicator, or to the spawn
			// point if it has none. Otherwise the old indicator is freed and the last one entered
			// wins: entering A and then B selects B.
			if (_newPlacementIndicators.Count == 0)
			{
				if (_placementIndicator == null)
					_lerpToPlacement = _spawnPlacement;
				else
					_lerpToPlacement = _placementIndicator.Placement;
			}
			else
			{
				if (_placementIndicator != null)
					_placementIndicator.UnOccupied();
				
				_placementIndicator = _newPlacementIndicators[_newPlacementIndicators.Count - 1];
				_lerpToPlacement = _placementIndicator.Placement;
			}
			
			_lerpPlacing = true;
		}
		
		private void ReleasePlacing()
		{
			_thisBeingPlaced = false;

			if (_movingItem)
			{
				_analytics.Event(MuseumRewardsAnalyticsEventCategory.JungleHabitatStore.ToString(), MuseumRewardsAnalyticsEventAction.ItemMoved.ToString(), _placeableType.ToString(), 0, true);
			}

			// A destroyed item skips SwitchToStatic, which is the path a sale takes.
			if (!_destroyed)
			{
				SwitchToStatic();
			}
			
			// OnItemPlaced is raised here even when the item is being sold, because SellItem calls
			// this method after DestroyItem.
			_eventBus.OnItemPlaced.RaiseEvent(null, new PlaceableItemArgs(this));
		}
		
		private void PlacementIndicatorClicked(object sender, PlacementIndicatorClickedArgs e)
		{
			if (e.PlacementIndicator.PlaceableType == _placeableType && _thisBeingPlaced)
			{
				// A clicked indicator overrides whatever the item was touching, which is freed.
				foreach (IJungleHabitatPlacementIndicator placementIndicator in _newPlacementIndicators)
				{
					placementIndicator.UnOccupied();
				}
				// The list is cleared and then refilled with only the clicked indicator, so
				// FinishPlacing selects it.
				_newPlacementIndicators.RemoveRange(0, _newPlacementIndicators.Count);
				_newPlacementIndicators.Add(e.PlacementIndicator);
				
				FinishPlacing();
			}
		}
		
		private void ItemBeingPlaced(object sender, PlaceableItemArgs e)
		{
			// Another item started placing while this one was still held. Without an indicator,
			// this one is sold; otherwise it is put back on its indicator immediately, without
			// lerping.
			if (_thisBeingPlaced && !_thisSentPlacingEvent)
			{
				if (_placementIndicator == null)
				{
					SellItem();
				}
				else
				{
					ReleasePlacing();
				}
			}
			
			// The flag is cleared after every event, so only the first OnItemBeingPlaced after
			// this item's own StartPlacing is skipped.
			_thisSentPlacingEvent = false;
		}
		
		private void SellItem()
		{
			// SellItem does nothing unless the item is currently being placed.
			if (_thisBeingPlaced)
			{
				DestroyItem();
				ReleasePlacing();
				
				// The refund is price times sellback rate, rounded by Math.Round, which rounds
				// midpoints to even: 25 × 0.5 = 12.5 gives 12.
				_eventBus.OnPlaceableItemSold.RaiseEvent(null, new PlaceableItemSoldArgs(this, (int)Math.Round(_itemManager.FetchData((int)_placeableType).Price *_sellbackManager.SellbackRate)));
				_analytics.Event(MuseumRewardsAnalyticsEventCategory.JungleHabitatStore.ToString(), MuseumRewardsAnalyticsEventAction.ItemSold.ToString(), _placeableType.ToString(), 0, true);
                
				if (_placementIndicator != null)
				{
					_placementIndicator.Hide();
				}

			}
		}
		
		public void Sold()
		{
			// The manager is told before the sale, even if SellItem then does nothing because the
			// item is not being placed.
			_placeableItemsManager.ItemSold(this);
			SellItem();
		}
		
		private void MonkeySwingStarted(object sender, EventArgs e)
		{
			// Huts cannot be picked up while a monkey is swinging.
			if (_placeableType == PlaceableType.Hut)
				_placeable = false;
		}
		
		private void MonkeySwingEnded(object sender, EventArgs e)
		{
			if (_placeableType == PlaceableType.Hut)
				_placeable = true;
		}
		
		public void Pause()
		{
			_paused = true;
		}
		
		public void Unpause()
		{
			_paused = false;
		}
		
		public void OutOfTime()
		{
			_paused = true;
		}
		
		public void SetPlacementIndicator(IPlacementIndicator placementIndicator)
		{
			// The cast means any indicator other than a JungleHabitatPlacementIndicator throws
			// InvalidCastException.
			_placementIndicator = (JungleHabitatPlacementIndicator)placementIndicator;
			_placementIndicator.Occupied();
			
			SwitchToStatic();
		}
		
		protected virtual void SwitchToStatic()
		{
			DestroyDynamic();

			// Without an indicator, or if the indicator has no static object, the item has no
			// visible object once the dynamic one is destroyed.
			if (_placementIndicator == null)
			{
				return;
			}
			
			_staticGameObject = _placementIndicator.StaticObject;
			
			if (_staticGameObject == null)
			{
				return;
			}

			_staticGameObject.SetActive(true);
			// The factory sets up the item first, then a hook is created so the static object
			// routes its Unity callbacks back here.
			_factory.SetupPlaceableItem(this);
			_hookFactory.Create(this, _staticGameObject);
		}
		
		protected virtual void SwitchToDynamic()
		{
			// instantiate dynamic prefab
			_dynamicGameObject = _prefabFactory.CreateItemGameObject(_placeableType.ToString());
			_dynamicGameObject.isStatic = false;
			_hookFactory.Create(this, _dynamicGameObject);
			
			// destroy static 
			DestroyStatic();
			
			// set transform to the previous transform or the transform designated by the indicator
			if (_placementIndicator == null)
			{
				_dynamicGameObject.transform.position = _startPosition;
				_dynamicGameObject.transform.rotation = _startRotation;
				_dynamicGameObject.transform.localScale = _startScale;
			}
			else
			{
				Transform indicatorTransform = _placementIndicator.StaticObject.transform;
				_dynamicGameObject.transform.position = indicatorTransform.position;
				_dynamicGameObject.transform.rotation = indicatorTransform.rotation;
				_dynamicGameObject.transform.localScale = indicatorTransform.localScale;
			}

			// add a pulse hook
			ShaderPulse shaderPulse = new ShaderPulse(_dynamicGameObject.GetComponentsInChildren<Renderer>());
			_hookFactory.Create(shaderPulse, _dynamicGameObject);
			shaderPulse.Play();

			// tweak kinematic and useGravity to allow for proper physics
			Rigidbody rigidBody = _dynamicGameObject.GetComponent<Rigidbody>();
			// Position comes directly from OnMouseDrag and DoLerpPlacing, so physics must neither
			// move the item nor let it fall.
			rigidBody.isKinematic = true;
			rigidBody.useGravity = false;
		}
		
		private void DestroyDynamic()
		{
			if (_dynamicGameObject != null)
			{
				GameObject.Destroy(_dynamicGameObject);
				_dynamicGameObject = null;
			}
		}
		
		private void DestroyStatic()
		{
			if (_staticGameObject != null)
			{
				// destroy hooks
				MonoBehaviourHook[] hooks = _staticGameObject.GetComponents<MonoBehaviourHook>();
				
				foreach (MonoBehaviourHook hook in hooks)
				{
					GameObject.Destroy(hook);
				}
				
				// The static object is deactivated rather than destroyed, because it comes from
				// the indicator and SwitchToStatic reactivates it. Only its hooks are removed.
				_staticGameObject.SetActive(false);
			}
		}
	}
}
