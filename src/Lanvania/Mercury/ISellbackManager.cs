/*
 * Exposes a single read-only float, SellbackRate.
 */
using Lanvania.Mercury.JungleHabitat;
namespace Lanvania.Mercury
{
    public interface ISellbackManager
    {
        float SellbackRate { get; }
    }
}
