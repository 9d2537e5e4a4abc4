using Lanvania.Common;
using Lanvania.Common.Effects;
using Lanvania.Interface.Media;
using Lanvania.Interface.Tween;

namespace Lanvania.Interface.Sprites
{
    public interface IGraphic : ISprite, IDownloadable
    {
        /// <summary>The effect the graphic takes when it is grayed out.</summary>
        IEffect GrayEffect { get; set; }
        ITween SlideTo(Point location, float milliseconds);
        ITween BounceTo(Point location, float milliseconds);
    }
}
