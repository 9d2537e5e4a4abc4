/*
 * Builds image-based sprites (plain, drawable, pointer and page graphics), each around a
 * controller requested on every call from the image controller factory. All of them share the
 * layout, blink, flash, tween, state and media loader services held here. Pointers are the only
 * sprites here passed to AddToPauseManagerAndSetUpRemoval. Graphical counters and clocks receive
 * this factory itself, along with the rectangle factory or the activity timer factory.
 */
using Lanvania.Activities.Media;
using Lanvania.Common;
using Lanvania.Common.Api;
using Lanvania.Interface.Factory;
using Lanvania.Interface.Manager;
using Lanvania.Interface.Media;
using Lanvania.Interface.Primitives;
using Lanvania.Interface.Sprites;
using Lanvania.Interface.Tween;
using Uniject;
using Uniject.ActivityFramework;
using Uniject.Impl;

namespace Lanvania.Activities.Sprites
{
    public class GraphicFactory : SpriteFactoryBase, IGraphicFactory
    {
        protected readonly IImageControllerFactory _imageControllerFactory;
        protected readonly MediaElementLoaderFactory _mediaElementLoaderFactory;
        protected readonly PauseManager _pauseManager;
        
        private readonly RectangleFactory _rectangleFactory;
        private readonly IActivityTimerFactory _activityTimerFactory;
        protected readonly BlinkManager _blinkManager;
        protected readonly FlashManager _flashManager;
        protected readonly IResourceLoader _resourceLoader;

        public GraphicFactory(IImageControllerFactory imageControllerFactory,
                              SpriteDependencies spriteDependencies,
                              ILayoutManager layoutManager,
                              BlinkManager blinkManager,
                              FlashManager flashManager,
                              MediaElementLoaderFactory mediaElementLoaderFactory,
                              StateManager stateManager,
							  PauseManager pauseManager,
							  TweenFactory tweenFactory,
                              RectangleFactory rectangleFactory,
                              IActivityTimerFactory activityTimerFactory)
            : base(spriteDependencies, layoutManager, tweenFactory, stateManager, pauseManager)
        {
            _imageControllerFactory = imageControllerFactory;
            _mediaElementLoaderFactory = mediaElementLoaderFactory;
            _pauseManager = pauseManager;
            _rectangleFactory = rectangleFactory;
            _activityTimerFactory = activityTimerFactory;
            _blinkManager = blinkManager;
            _flashManager = flashManager;
            // The resource loader comes from the sprite dependencies rather than a constructor
            // argument. Only the resource-path Create overload uses it.
            _resourceLoader = spriteDependencies.ResourceLoader;
        }

        public IGraphic Create(IMediaSet mediaSet, string mediaName,
                               ISprite parent = null, bool readable = false)
        {
            // readable defaults to false and is passed through to the sprite.
            return new Graphic(mediaSet, mediaName, _imageControllerFactory.Create(), readable, parent, LayoutManager,
                               _blinkManager, _flashManager, _mediaElementLoaderFactory, TweenFactory, StateManager);
        }

        public IDrawableGraphic CreateDrawable(IMediaSet mediaSet, string mediaName, bool invert,
                                               Point drawOffset, ISprite parent = null)
        {
            return new
                DrawableGraphic(mediaSet, mediaName, invert, drawOffset,
                                _imageControllerFactory.CreateDrawable(),
                                parent,                
                                LayoutManager, _blinkManager, _flashManager, StateManager, _mediaElementLoaderFactory, TweenFactory);
        }

        public IPointer CreatePointer(IMediaSet mediaSet, string mediaName, ISprite parent = null)
        {
            Pointer pointer =
                new Pointer(mediaSet, mediaName, _imageControllerFactory.CreatePointer(), parent, LayoutManager, _blinkManager, _flashManager, _mediaElementLoaderFactory, TweenFactory, StateManager);
            // Registered before being returned, unlike every other sprite this factory builds.
            AddToPauseManagerAndSetUpRemoval(pointer);

            return pointer;
        }

        public IPageSprite CreatePage(IMediaSet mediaSet, string mediaName, ISprite parent = null)
        {
            return new PageSprite(mediaSet, mediaName, _imageControllerFactory.CreatePage(), parent, LayoutManager, _blinkManager, _flashManager, _mediaElementLoaderFactory, TweenFactory, StateManager);
        }

        public IGraphic Create(IMediaSet mediaSet, string mediaName, string resourcePath, ISprite parent = null)
        {
            // Builds a graphic from a local resource. The controller is initialized empty, then
            // given the texture loaded from resourcePath with false as the second argument. The
            // sprite is created with readable false.
            IImageController controller = _imageControllerFactory.Create();
            controller.InitializeEmpty();
            controller.InitializeBitmap(_resourceLoader.LoadTexture2D(resourcePath), false);
            return new Graphic(mediaSet, mediaName, controller, false, parent, LayoutManager, _blinkManager, _flashManager, _mediaElementLoaderFactory, TweenFactory, StateManager);
        }

        public IGraphicalCounter CreateGraphicalCounter(IMediaSet mediaSet, string mediaName, Point startLocation, int number = 0,
                                                        int digitOffset = 16,
                                                        int minimumNumberOfDigits = 0,
                                                        bool visibility = true, bool waitForDownload = true)
        {
            // By default digitOffset is 16, minimumNumberOfDigits is 0, and visibility and
            // waitForDownload are true. The values are passed through without checks.
            return new GraphicalCounter(mediaSet, _rectangleFactory, this, mediaName, startLocation, 
                number, digitOffset, minimumNumberOfDigits, visibility, waitForDownload);
        }

        public IGraphicalClock CreateGraphicalClock(IMediaSet mediaSet, bool countUp = true, bool showHours = false, int zIndex = 5)
        {
            // By default the clock counts up, hides hours and uses zIndex 5.
            return new GraphicalClock(mediaSet, this, _activityTimerFactory, countUp, showHours, zIndex);
        }
    }
}
