/*
 * Creates each Text with a fresh controller from the controller factory and the layout, tween and
 * state managers kept by the base factory; the pause manager goes only to the base.
 */
using Lanvania.Interface.Factory;
using Lanvania.Interface.Manager;
using Lanvania.Interface.Sprites;
using Uniject.ActivityFramework;

namespace Lanvania.Activities.Sprites
{
    /// <summary>
    /// Builds text sprites, each with its own controller.
    /// </summary>
    public class TextFactory : SpriteFactoryBase, ITextFactory
    {
        private readonly ITextControllerFactory _textControllerFactory;

        public TextFactory(ITextControllerFactory textControllerFactory, SpriteDependencies spriteDependencies, ILayoutManager layoutManager,
                           TweenFactory tweenFactory, StateManager stateManager, PauseManager pauseManager)
            : base(spriteDependencies, layoutManager, tweenFactory, stateManager, pauseManager)
        {
            _textControllerFactory = textControllerFactory;
        }

        public IText Create(string text, ISprite parent = null)
        {
            return new Text(text, parent, _textControllerFactory.CreateText(), LayoutManager, TweenFactory, StateManager);
        }

        public IText Create(ISprite parent)
        {
            // A text made this way starts empty and takes its content later through SetText.
            return Create(string.Empty, parent);
        }
    }
}
