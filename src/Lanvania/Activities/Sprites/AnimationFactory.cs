/*
 * Builds animation sprites for a media set. Each call asks the animation controller factory for a
 * controller. It also passes in the layout, flash, tween, state and media loader services held
 * here or in the base class. Every animation goes through AddToPauseManagerAndSetUpRemoval before
 * it is returned.
 */
using Lanvania.Activities.Media;
using Lanvania.Common;
using Lanvania.Interface.Factory;
using Lanvania.Interface.Manager;
using Lanvania.Interface.Media;
using Lanvania.Interface.Sprites;
using Lanvania.Interface.Tween;
using Uniject.ActivityFramework;
using Uniject.Impl;
using UnityEngine;
using Uniject;

namespace Lanvania.Activities.Sprites
{
    public class AnimationFactory : SpriteFactoryBase, IAnimationFactory
    {
        private readonly IAnimationControllerFactory _animationControllerFactory;
        private readonly MediaElementLoaderFactory _mediaElementLoaderFactory;
        private readonly FlashManager _flashManager;

        public AnimationFactory(IAnimationControllerFactory animationControllerFactory,
                                SpriteDependencies spriteDependencies,
                                PauseManager pauseManager,
                                ILayoutManager layoutManager,
                                MediaElementLoaderFactory mediaElementLoaderFactory,
                                TweenFactory tweenFactory,
                                FlashManager flashManager,
                                StateManager stateManager)
            : base(spriteDependencies, layoutManager, tweenFactory, stateManager, pauseManager)
        {
            _animationControllerFactory = animationControllerFactory;
            _mediaElementLoaderFactory = mediaElementLoaderFactory;
            _flashManager = flashManager;
        }

        public IAnimation Create(IMediaSet mediaSet,
                                 string mediaName,
                                 ISprite parent = null)
        {
			// The controller is requested inside the call, so each animation gets the result of
			// its own Create call rather than a stored controller. parent defaults to null and is
			// passed on as is.
			Animation animation = new Animation(mediaSet, mediaName, parent, _animationControllerFactory.Create(), 
				LayoutManager, _flashManager, TweenFactory, StateManager, _mediaElementLoaderFactory);
            // Registration happens before the caller receives the animation, so it is already in
            // place when the caller first uses it.
            AddToPauseManagerAndSetUpRemoval(animation);
            return animation;
        }
    }
}
