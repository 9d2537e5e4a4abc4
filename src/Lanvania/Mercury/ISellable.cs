/*
 * Something with an integer price that can be told it was sold.
 */
using Lanvania.Mercury.JungleHabitat;
namespace Lanvania.Mercury
{
    public interface ISellable
    {
        int Price { get; }

        void Sold();
    }
}
