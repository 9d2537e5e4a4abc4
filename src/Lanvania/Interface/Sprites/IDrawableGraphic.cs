/*
 * An IGraphic that adds no members.
 */
namespace Lanvania.Interface.Sprites
{
    public interface IDrawableGraphic : IGraphic
    {
    }
}
