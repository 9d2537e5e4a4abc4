/*
 * A downloadable button sprite with a depressed graphic that can be set, a jiggle flag and a gray
 * state.
 */
using Lanvania.Interface.Media;

namespace Lanvania.Interface.Sprites
{
    public interface IButtonSprite : ISprite, IDownloadable
    {
        IGraphic ButtonDepressed { get; set; }
        bool IsJiggable { get; set; }
        bool IsResized { get; }
        void Gray();
        void Ungray();
    }
}
