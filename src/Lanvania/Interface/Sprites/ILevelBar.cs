/*
 * Declares no members. ILevelBarFactory returns it.
 */
namespace Lanvania.Interface.Sprites
{
    public interface ILevelBar
    {
    }
}
