using Lanvania.Mercury.JungleHabitat;
namespace Lanvania.Mercury
{
    public interface IPlaceableItemFactory
    {
        void SetupPlaceableItem(HabitatPlaceableItem item);
    }
}
