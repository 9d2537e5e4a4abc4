/*
 * Implements the placeable items manager with no behavior: no type ever has placements available,
 * no items are ever being placed, and every method returns without acting.
 */
using Lanvania.Activities;
using Lanvania.Interface.Enum;
using Lanvania.Mercury.JungleHabitat;

namespace Lanvania.Mercury
{
    public class NoopPlaceableItemsManager : IReady, IPlaceableItemsManager
    {
        public NoopPlaceableItemsManager()
        {
        }

        public bool PlacementsAvailable(PlaceableType placeableType)
        {
            return false;
        }

        public void PlaceableTypeUpdateRequested(PlaceableType placeableType)
        {
        }

        public void DeleteAllPlacedItems()
        {
        }

        public void Initialize()
        {
        }

        public void PlacedBananaEaten()
        {
        }

        public int NumberOfItemsBeingPlaced
        {
            get { return 0; }
        }

        public void ItemDestroyed(HabitatPlaceableItem item)
        {
        }

        public void ItemSold(HabitatPlaceableItem item)
        {
        }

        /// <summary>
        /// Nothing here sets IsReady, so it stays false.
        /// </summary>
        public bool IsReady { get; private set; }
    }
}
