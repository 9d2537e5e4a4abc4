/*
 * Builds rectangle sprites, plain or drawable, each around a controller requested on every call
 * from the rectangle controller factory. Plain rectangles also receive the flash manager.
 */
using Lanvania.Common;
using Lanvania.Interface.Factory;
using Lanvania.Interface.Manager;
using Lanvania.Interface.Sprites;
using Lanvania.Interface.Tween;
using Uniject;
using Uniject.ActivityFramework;
using Uniject.Impl;

namespace Lanvania.Activities.Sprites
{
    public class RectangleFactory : SpriteFactoryBase, IRectangleFactory
    {
        private readonly IRectangleControllerFactory _rectangleControllerFactory;
        private readonly FlashManager _flashManager;

        public RectangleFactory(IRectangleControllerFactory rectangleControllerFactory, SpriteDependencies spriteDependencies,
                                ILayoutManager layoutManager, FlashManager flashManager, TweenFactory tweenFactory, StateManager stateManager, PauseManager pauseManager)
            : base(spriteDependencies, layoutManager, tweenFactory, stateManager, pauseManager)
        {
            _rectangleControllerFactory = rectangleControllerFactory;
            _flashManager = flashManager;
        }

        public IRectangleSprite Create(Rect rect, ISprite parent = null)
        {
            // The object initializer applies rect's width, height and X/Y position after the
            // constructor runs, so the sprite starts at that size and location.
            return new RectangleSprite(parent, _rectangleControllerFactory.Create(), LayoutManager, _flashManager, TweenFactory, StateManager)
                       {
                           Width = rect.Width,
                           Height = rect.Height,
                           Location = new Point(rect.X, rect.Y)
                       };
        }

        public IRectangleSprite Create(ISprite parent = null)
        {
            return new RectangleSprite(parent, _rectangleControllerFactory.Create(), LayoutManager, _flashManager, TweenFactory, StateManager);
        }

        public IDrawableRectangle CreateDrawable(ISprite parent = null)
        {
            // Requests the controller factory's drawable controller, which DrawableRectangle uses
            // for painting, checkpoints and resizing. No flash manager is passed.
            return new DrawableRectangle(parent, _rectangleControllerFactory.CreateDrawable(),
                                         LayoutManager, TweenFactory, StateManager);
        }
    }
}
