/*
 * Assembles keyboard sprites. Each call requests an image controller and a keyboard controller. It
 * also hands the sprite the shared button and text factories plus the layout, blink, flash, state,
 * tween, media loader and application services. Both overloads take media names for the background
 * and the key button's normal, highlight and depressed states. The second overload adds the same
 * three states for the spacebar. Neither overload registers the sprite with the pause manager.
 */
using Lanvania.Activities.Media;
using Lanvania.Interface.Factory;
using Lanvania.Interface.Framework;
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
    public class KeyboardFactory : SpriteFactoryBase, IKeyboardFactory
    {
        protected readonly IKeyboardControllerFactory _keyboardControllerFactory;
        protected readonly IImageControllerFactory _imageControllerFactory;
        protected readonly MediaElementLoaderFactory _mediaElementLoaderFactory;
        protected readonly IApplication _application;
        protected readonly BlinkManager _blinkManager;
        protected readonly FlashManager _flashManager;
        /// <summary>
        /// Passed into every keyboard sprite together with the text factory.
        /// </summary>
        protected readonly ButtonFactory _buttonFactory;
        protected readonly TextFactory _textFactory;

        public KeyboardFactory(SpriteDependencies spriteDependencies,
                               IKeyboardControllerFactory keyboardControllerFactory, 
                               MediaElementLoaderFactory mediaElementLoaderFactory,
                               ILayoutManager layoutManager,
                               IImageControllerFactory imageControllerFactory,
                               ButtonFactory buttonFactory,
                               TextFactory textFactory,
                               IApplication application,
                               TweenFactory tweenFactory,
                               StateManager stateManager, PauseManager pauseManager,
                               BlinkManager blinkManager,
                               FlashManager flashManager)
            : base(spriteDependencies, layoutManager, tweenFactory, stateManager, pauseManager)
        {
            _keyboardControllerFactory = keyboardControllerFactory;
            _mediaElementLoaderFactory = mediaElementLoaderFactory;
            _imageControllerFactory = imageControllerFactory;
            _application = application;
            _buttonFactory = buttonFactory;
            _textFactory = textFactory;
            _blinkManager = blinkManager;
            _flashManager = flashManager;
        }

        /// <summary>
        /// The constructor call orders its arguments differently from this parameter list: the
        /// controllers come before the factories, and parent and readable come last. parent
        /// defaults to null and readable to false.
        /// </summary>
        public IKeyboardSprite Create(IMediaSet mediaset,
                                      string background,
                                      string keyButtonNormal,
                                      string keyButtonHighlight,
                                      string keyButtonDepressed,
                                      ISprite parent = null,
                                      bool readable = false)
        {

            return new KeyboardSprite(mediaset, background, keyButtonNormal, keyButtonHighlight, keyButtonDepressed,
                                      _imageControllerFactory.Create(), 
                                      _keyboardControllerFactory.Create(), 
                                      _buttonFactory, _textFactory,
                                      StateManager,
                                      LayoutManager,
                                      _blinkManager,
                                      _flashManager,
                                      _mediaElementLoaderFactory,
                                      _application, TweenFactory, 
                                      parent,                                    
                                      readable);
        }

        /// <summary>
        /// Same as the other overload, with the three spacebar media names placed after the key
        /// button names.
        /// </summary>
        public IKeyboardSprite Create(IMediaSet mediaset, string background, string keyButtonNormal, string keyButtonHighlight, string keyButtonDepressed, string spacebarNormal, 
            string spacebarHighlight, string spacebarDepressed, ISprite parent = null, bool readable = false)
        {

            return new KeyboardSprite(mediaset, background, keyButtonNormal, keyButtonHighlight, keyButtonDepressed, spacebarNormal, spacebarHighlight, 
                                      spacebarDepressed, _imageControllerFactory.Create(),
                                      _keyboardControllerFactory.Create(),
                                      _buttonFactory, _textFactory,
                                      StateManager,
                                      LayoutManager,
                                      _blinkManager,
                                      _flashManager,
                                      _mediaElementLoaderFactory,
                                      _application, TweenFactory,
                                      parent, readable);
        }
    }
}
