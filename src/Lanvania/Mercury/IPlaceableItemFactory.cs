/*
 * Builds habitat items from their manager and a full position, rotation and scale, and builds the
 * bananapult from a prefab name. The habitat manager passes the Bananapult type's name as that
 * prefab name.
 */
using Lanvania.Mercury.JungleHabitat;
namespace Lanvania.Mercury
{
    public interface IPlaceableItemFactory
    {
        HabitatPlaceableItem Create(IPlaceableItemsManager placeableItemsManager, PlaceableType placeableType,
            UnityEngine.Vector3 position, UnityEngine.Quaternion rotation, UnityEngine.Vector3 scale);

        Bananapult CreateBananapult(string itemPrefabName);

        void SetupPlaceableItem(HabitatPlaceableItem item);
    }
}
