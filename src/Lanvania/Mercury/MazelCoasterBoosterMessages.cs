/*
 * Adds no members, so it behaves exactly as BoosterMessages.
 */
namespace Lanvania.Mercury
{
    public class MazelCoasterBoosterMessages : BoosterMessages
    {
    }
}
