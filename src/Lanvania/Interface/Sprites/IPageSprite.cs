/*
 * An IGraphic that adds no members. IGraphicFactory.CreatePage returns it.
 */
namespace Lanvania.Interface.Sprites
{
    public interface IPageSprite : IGraphic
    {
    }
}
