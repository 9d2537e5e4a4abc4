using Lanvania.Mercury.JungleHabitat;
namespace Lanvania.Mercury
{
    public interface IItemManager
    {
        ItemData FetchData(int id);
    }
}
