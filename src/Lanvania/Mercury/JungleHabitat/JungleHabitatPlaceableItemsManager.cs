/*
 * The constructor reads the spawn placement and subscribes to the bus, but Initialize must run
 * after the scene holds its indicator spots, because restoring needs them. A purchase creates an
 * item at the spawn placement and starts its placing, or creates the bananapult at once. The bus's
 * being-placed and placed events keep a count and trigger saves. Every change rewrites the whole
 * saved dictionary, and a type's vacancy is announced after any change that may affect it. Dispose
 * drops every subscription, including the one to the student data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lanvania.Common.Extensions;
using Lanvania.Interface.Enum;
using Lanvania.Interface.Framework;
using UnityEngine;

namespace Lanvania.Mercury.JungleHabitat
{
    /// <summary>
    /// Keeps the habitat's items: builds the placement spots of the scene's "PlacementIndicators", creates the items
    /// bought in the store (at the spawn placement of JsonData/PlacementOptionsData, then placed by the student) and
    /// those saved, and saves which spot holds which item, and whether the bananapult is bought, with the student's
    /// data. It tells when no item is being placed any more, and whether a type still has a free spot.
    /// </summary>
    public class JungleHabitatPlaceableItemsManager : IPlaceableItemsManager, IDisposable
    {
        /// <summary>
        /// The enum member's name is the single key under which the whole dictionary of placed
        /// items is stored.
        /// </summary>
        private static readonly string SAVE_KEY = StudentDataKey.JungleHabitatPlacedItems.ToString();

        private IEventBus _eventBus;
        private IPlaceableItemFactory _itemFactory;
        private ISaticObjectPlacementIndicatorFactory _indicatorFactory;
        private IStudentDataProvider _studentDataProvider;
        private IPlacement _spawnPlacement;
        /// <summary>
        /// Filled once, in Initialize.
        /// </summary>
        private List<IJungleHabitatPlacementIndicator> _indicators = new List<IJungleHabitatPlacementIndicator>();
        /// <summary>
        /// Items this manager created, whether placed or still being placed; an item leaves the
        /// list when it is destroyed or sold.
        /// </summary>
        private List<HabitatPlaceableItem> _items = new List<HabitatPlaceableItem>();
        /// <summary>
        /// Non-null once the bananapult is bought or restored; only one can exist.
        /// </summary>
        private Bananapult _bananapult;
        /// <summary>
        /// Raised by being-placed events and lowered by placed events. Restoring one item while
        /// nothing else is being placed goes 0 → 1 → 0 and raises OnAllItemsPlaced, once for each
        /// restored item.
        /// </summary>
        private int _itemsBeingPlaced;

        public JungleHabitatPlaceableItemsManager(IEventBus eventBus, IPlaceableItemFactory itemFactory,
            ISaticObjectPlacementIndicatorFactory indicatorFactory, IStudentDataProvider studentDataProvider, IAssetLoader assetLoader)
        {
            _eventBus = eventBus;
            _itemFactory = itemFactory;
            _indicatorFactory = indicatorFactory;
            _studentDataProvider = studentDataProvider;
            // Read once, so items bought one after another all start at the same spot.
            _spawnPlacement = new Placement(assetLoader.DeserializeLocalFile<PlacementSerializable>(assetLoader.PlacementOptionsPath));
            _eventBus.OnPlaceableItemPurchased += ItemPurchased;
            _eventBus.OnItemBeingPlaced += ItemBeingPlaced;
            _eventBus.OnItemPlaced += ItemPlaced;
            _eventBus.OnItemSellRequested += ItemSellRequested;
        }

        public void Initialize()
        {
            // GameObject.Find only sees active objects, and the loop covers only the direct
            // children of that object.
            foreach (Transform spot in GameObject.Find("PlacementIndicators").transform)
            {
                var indicator = _indicatorFactory.Create(spot.gameObject);
                // A child for which the factory returns no indicator is skipped.
                if (indicator != null) _indicators.Add(indicator);
            }
            // The handler is attached before the request, so a completion that arrives immediately
            // is not missed.
            _studentDataProvider.OnGetValueCompleted += DataReceived;
            _studentDataProvider.GetValueAsync(SAVE_KEY);
        }

        /// <summary>Restores the saved items: the bananapult, and each item on its spot.</summary>
        private void DataReceived(object sender, StudentDataProviderEventArgs e)
        {
            var saved = e.Success ? e.GetValue<Dictionary<string, PlaceableType>>() : null;
            // If the read failed or nothing is stored, nothing is restored.
            if (saved == null) return;
            foreach (var placed in saved)
            {
                // The bananapult entry is keyed by its type name rather than by a spot.
                if (placed.Value == PlaceableType.Bananapult)
                {
                    CreateBananapult();
                    continue;
                }
                // The entry needs a free spot with the same position key and type. An entry
                // without one is dropped here, and the next Save leaves it out for good.
                var indicator = _indicators.Find(i => i.PositionKey == placed.Key && i.PlaceableType == placed.Value && !i.IsOccupied);
                if (indicator == null) continue;
                var item = Create(placed.Value, indicator.Placement);
                // The indicator is set before the events are raised, so their handlers see the
                // item on its spot.
                item.SetPlacementIndicator(indicator);
                // The restored item is placed as a placed one is, so its effects start and the monkey knows it.
                var args = new PlaceableItemArgs(item);
                _eventBus.OnItemBeingPlaced.RaiseEvent(null, args);
                _eventBus.OnItemPlaced.RaiseEvent(null, args);
            }
        }

        private void ItemPurchased(object sender, IDEventArgs e)
        {
            // The purchase event carries the enum's numeric value as its ID.
            var placeableType = (PlaceableType)e.ID;
            if (placeableType == PlaceableType.Bananapult)
            {
                CreateBananapult();
                // The bananapult has no placing step, so it is saved at once; other items are
                // saved when they are placed.
                Save();
            }
            else
            {
                Create(placeableType, _spawnPlacement).StartPlacing(true);
            }
        }

        private void CreateBananapult()
        {
            _bananapult = _itemFactory.CreateBananapult(PlaceableType.Bananapult.ToString());
            // With _bananapult now set, PlacementsAvailable is false for it, so
            // OnPlaceableTypeMaxed is raised.
            PlaceableTypeUpdateRequested(PlaceableType.Bananapult);
        }

        private HabitatPlaceableItem Create(PlaceableType placeableType, IPlacement placement)
        {
            var item = _itemFactory.Create(this, placeableType, placement.Position, placement.Rotation, placement.Scale);
            _items.Add(item);
            return item;
        }

        private void ItemBeingPlaced(object sender, PlaceableItemArgs e)
        {
            _itemsBeingPlaced++;
        }

        private void ItemPlaced(object sender, PlaceableItemArgs e)
        {
            _itemsBeingPlaced--;
            // The save happens before the vacancy check, so the stored state is already current
            // when listeners react.
            Save();
            PlaceableTypeUpdateRequested(e.Item.PlaceableType);
            if (_itemsBeingPlaced == 0)
            {
                _eventBus.OnAllItemsPlaced.RaiseEvent(null, EventArgs.Empty);
            }
        }

        /// <summary>An item still being placed is sold back.</summary>
        private void ItemSellRequested(object sender, EventArgs e)
        {
            // Iterating a filtered copy keeps the loop valid even if a sale removes the item from
            // _items through ItemSold.
            foreach (var item in _items.Where(i => !i.Placed).ToList()) item.Sold();
        }

        public bool PlacementsAvailable(PlaceableType placeableType)
        {
            if (placeableType == PlaceableType.Bananapult) return _bananapult == null;
            // For example, a type with two spots that are both occupied yields false, which
            // PlaceableTypeUpdateRequested reports as maxed.
            return _indicators.Any(i => i.PlaceableType == placeableType && !i.IsOccupied);
        }

        public void PlaceableTypeUpdateRequested(PlaceableType placeableType)
        {
            var args = new PlaceableTypeVacancyArgs(placeableType);
            if (PlacementsAvailable(placeableType)) _eventBus.OnPlaceableTypeVacancy.RaiseEvent(null, args);
            else _eventBus.OnPlaceableTypeMaxed.RaiseEvent(null, args);
        }

        public void DeleteAllPlacedItems()
        {
            // A copy is iterated because destroyed items may leave _items through ItemDestroyed.
            // _bananapult is not cleared, so the final save still keeps it.
            foreach (var item in _items.ToList()) item.DestroyItem();
            Save();
        }

        public void ItemDestroyed(HabitatPlaceableItem item)
        {
            _items.Remove(item);
            Save();
        }

        public void ItemSold(HabitatPlaceableItem item)
        {
            // Unlike ItemDestroyed, nothing is saved here; sold items are the unplaced ones, which
            // Save skips anyway.
            _items.Remove(item);
        }

        /// <summary>Saves the spot of each placed item (by the spot's position key) and the bananapult.</summary>
        private void Save()
        {
            var saved = new Dictionary<string, PlaceableType>();
            // Only placed items with live objects are saved, so an item still being placed is not
            // kept across reloads.
            foreach (var item in _items.Where(i => i.Placed && i.GameObject != null))
            {
                // An item is matched to its spot through the spot's StaticObject; an item with no
                // matching spot is left out.
                var indicator = _indicators.Find(i => i.StaticObject == item.GameObject);
                if (indicator != null) saved[indicator.PositionKey] = item.PlaceableType;
            }
            // The result has a shape like {"<position key>": type, "Bananapult": Bananapult}, and
            // DataReceived recognises the bananapult entry by its value.
            if (_bananapult != null) saved[PlaceableType.Bananapult.ToString()] = PlaceableType.Bananapult;
            // The whole dictionary replaces the stored value on every call.
            _studentDataProvider.SetValueAsync(SAVE_KEY, saved);
        }

        public void Dispose()
        {
            _eventBus.OnPlaceableItemPurchased -= ItemPurchased;
            _eventBus.OnItemBeingPlaced -= ItemBeingPlaced;
            _eventBus.OnItemPlaced -= ItemPlaced;
            _eventBus.OnItemSellRequested -= ItemSellRequested;
            // Removing a handler that was never added does nothing, so Dispose also works when
            // Initialize never ran.
            _studentDataProvider.OnGetValueCompleted -= DataReceived;
        }
    }
}
