/*
 * Builds button sprites, each around a rectangle controller requested on every call, and shares
 * the layout, flash, graphic factory, tween and state services. Create takes media names for a
 * normal state plus optional highlight and depressed states. CreateLocal pairs the normal and
 * optional depressed names with resource paths and has no highlight state. Neither method
 * registers the button with the pause manager.
 */
using Lanvania.Activities.Media;
using Lanvania.Interface.Factory;
using Lanvania.Interface.Manager;
using Lanvania.Interface.Media;
using Lanvania.Interface.Sprites;
using Lanvania.Interface.Tween;
using Uniject;
using Uniject.ActivityFramework;
using Uniject.Impl;
using UnityEngine;

namespace Lanvania.Activities.Sprites
{
    public class ButtonFactory : SpriteFactoryBase, IButtonFactory
    {
        /// <summary>
        /// Protected so subclasses can build buttons with the same services.
        /// </summary>
        protected readonly IRectangleControllerFactory RectangleControllerFactory;
        protected readonly FlashManager FlashManager;
        protected readonly GraphicFactory GraphicFactory;

        public ButtonFactory(IRectangleControllerFactory rectangleControllerFactory,
                             SpriteDependencies spriteDependencies,
                             ILayoutManager layoutManager,
                             FlashManager flashManager,
                             GraphicFactory graphicFactory,
                             TweenFactory tweenFactory,
                             StateManager stateManager,
                             PauseManager pauseManager)
            : base(spriteDependencies, layoutManager, tweenFactory, stateManager, pauseManager)
        {
            RectangleControllerFactory = rectangleControllerFactory;
            FlashManager = flashManager;
            GraphicFactory = graphicFactory;
        }

        /// <summary>
        /// Omitted highlight and depressed names reach ButtonSprite as null.
        /// </summary>
        public IButtonSprite Create(IMediaSet mediaSet, string mediaNameNormal,
                                    string mediaNameHighlight = null, string mediaNameDepressed = null,
                                    ISprite parent = null)
        {
            return new ButtonSprite(mediaSet, mediaNameNormal, mediaNameHighlight,
                                    mediaNameDepressed, parent,
                                    RectangleControllerFactory.Create(), LayoutManager, FlashManager, GraphicFactory, TweenFactory, StateManager);
        }

        /// <summary>
        /// Uses the ButtonSprite constructor that takes resource paths. depressedResourcePath
        /// defaults to null, like mediaNameDepressed.
        /// </summary>
        public IButtonSprite CreateLocal(IMediaSet mediaSet, string mediaNameNormal, string normalResourcePath,
                                         string mediaNameDepressed = null, string depressedResourcePath = null,
                                         ISprite parent = null)
        {
            return new ButtonSprite(mediaSet, mediaNameNormal, normalResourcePath,
                                    mediaNameDepressed, depressedResourcePath, parent,
                                    RectangleControllerFactory.Create(), LayoutManager, FlashManager, GraphicFactory, TweenFactory, StateManager);
        }
    }
}
