/*
 * A separate ItemManager type that adds no members of its own.
 */
namespace Lanvania.Mercury
{
    public class AvatarPatternItemManager : ItemManager
    {
    }
}
