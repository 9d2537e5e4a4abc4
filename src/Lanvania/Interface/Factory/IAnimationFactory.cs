/*
 * Creates an animation from a named media in a media set, optionally under a parent sprite.
 */
using Lanvania.Interface.Media;
using Lanvania.Interface.Sprites;

namespace Lanvania.Interface.Factory
{
    public interface IAnimationFactory
    {
        IAnimation Create(IMediaSet mediaSet, string mediaName, ISprite parent = null);
    }
}
