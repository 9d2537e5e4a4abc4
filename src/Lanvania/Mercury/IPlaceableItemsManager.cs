using Lanvania.Mercury.JungleHabitat;
namespace Lanvania.Mercury
{
    /// <summary>
    /// Keeps the items placed in the habitat: creates those bought or saved, and saves where they stand.
    /// </summary>
    public interface IPlaceableItemsManager
    {
        /// <summary>Builds the placement spots and restores the saved items.</summary>
        void Initialize();

        /// <summary>True while a spot for the type is free.</summary>
        bool PlacementsAvailable(PlaceableType placeableType);

        /// <summary>Raises whether the type is maxed out or has a vacancy.</summary>
        void PlaceableTypeUpdateRequested(PlaceableType placeableType);

        void DeleteAllPlacedItems();

        void ItemDestroyed(HabitatPlaceableItem item);

        void ItemSold(HabitatPlaceableItem item);
    }
}
