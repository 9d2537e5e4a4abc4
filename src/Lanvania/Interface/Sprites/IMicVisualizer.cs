/*
 * A sprite type that adds no members. IMicVisualizerFactory creates it.
 */
namespace Lanvania.Interface.Sprites
{
    public interface IMicVisualizer : ISprite
    {
    }
}
