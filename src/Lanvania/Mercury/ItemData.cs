using Lanvania.Mercury.JungleHabitat;
namespace Lanvania.Mercury
{
    public class ItemData
    {
        public int Price;
    }
}
