/*
 * A page graphic whose bitmap is loaded non-readable, with the page controller serving as its
 * image controller. Everything else, including downloading and sizing, comes from Graphic.
 */
using Lanvania.Activities.Media;
using Lanvania.Interface.Manager;
using Lanvania.Interface.Media;
using Lanvania.Interface.Sprites;
using Uniject.ActivityFramework;

namespace Lanvania.Activities.Sprites
{
    /// <summary>
    /// A page of a book: a graphic shown by the page controller.
    /// </summary>
    public class PageSprite : Graphic, IPageSprite
    {
        public PageSprite(IMediaSet mediaSet, string mediaName, IImageController pageController, ISprite parent, ILayoutManager layoutManager,
                          BlinkManager blinkManager, FlashManager flashManager, MediaElementLoaderFactory mediaElementLoaderFactory,
                          TweenFactory tweenFactory, StateManager stateManager)
            : base(mediaSet, mediaName, pageController, false, parent, layoutManager, blinkManager, flashManager, mediaElementLoaderFactory,
                   tweenFactory, stateManager)
        {
        }
    }
}
