using Lanvania.Mercury.JungleHabitat;
namespace Lanvania.Mercury
{
    public interface IPlaceableItemsManager
    {
        void ItemSold(HabitatPlaceableItem item);
    }
}
