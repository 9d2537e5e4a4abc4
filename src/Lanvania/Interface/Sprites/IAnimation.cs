/*
 * A sprite that can be played.
 */
namespace Lanvania.Interface.Sprites
{
    public interface IAnimation : ISprite
    {
        void Play();
    }
}
