/*
 * Creates graphic-based sprites from named media in a media set: plain and drawable graphics,
 * pointers, pages, counters and clocks. Each can optionally sit under a parent sprite.
 */
using Lanvania.Common;
using Lanvania.Common.Api;
using Lanvania.Interface.Media;
using Lanvania.Interface.Sprites;

namespace Lanvania.Interface.Factory
{
    public interface IGraphicFactory
    {
        IGraphic Create(IMediaSet mediaSet, string mediaName, ISprite parent = null, bool readable = false);
        IGraphic Create(IMediaSet mediaSet, string mediaName, string resourcePath, ISprite parent = null);
        IDrawableGraphic CreateDrawable(IMediaSet mediaSet, string mediaName, bool invert, Point drawOffset, ISprite parent = null);
        IPointer CreatePointer(IMediaSet mediaSet, string mediaName, ISprite parent = null);
        IPageSprite CreatePage(IMediaSet mediaSet, string mediaName, ISprite parent = null);
        /// <summary>
        /// By default the counter shows 0, places digits 16 apart, sets no minimum digit count, is
        /// visible and waits for the download.
        /// </summary>
        IGraphicalCounter CreateGraphicalCounter(IMediaSet mediaSet, string mediaName, Point startLocation, int number = 0, int digitOffset = 16,
                                                 int minimumNumberOfDigits = 0, bool visibility = true, bool waitForDownload = true);
        /// <summary>
        /// By default the clock counts up, hides hours and sits at z-index 5.
        /// </summary>
        IGraphicalClock CreateGraphicalClock(IMediaSet mediaSet, bool countUp = true, bool showHours = false, int zIndex = 5);
    }
}
