/*
 * A sprite that is also downloadable and adds no members of its own.
 */
using Lanvania.Interface.Media;

namespace Lanvania.Interface.Sprites
{
    public interface IVideo : ISprite, IDownloadable
    {
    }
}
