using Lanvania.Common;
using Lanvania.Interface.Media;
using Lanvania.Interface.Tween;

namespace Lanvania.Interface.Sprites
{
    public interface IGraphic : ISprite, IDownloadable
    {
        ITween SlideTo(Point location, float milliseconds);
        ITween BounceTo(Point location, float milliseconds);
    }
}
