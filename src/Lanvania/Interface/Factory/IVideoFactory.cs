/*
 * Creates a video from a named media in a media set, optionally under a parent.
 */
using Lanvania.Interface.Media;
using Lanvania.Interface.Sprites;

namespace Lanvania.Interface.Factory
{
    public interface IVideoFactory
    {
        IVideo Create(IMediaSet mediaSet, string mediaName, ISprite parent = null);
    }
}
