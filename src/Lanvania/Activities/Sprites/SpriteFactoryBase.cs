using System;
using Lanvania.Interface.Framework;
using Lanvania.Interface.Manager;
using Uniject.ActivityFramework;

namespace Lanvania.Activities.Sprites
{
    /// <summary>
    /// What the sprite factories share: the services every sprite is built with, and the pause manager for the
    /// sprites that play.
    /// </summary>
    public abstract class SpriteFactoryBase
    {
        private readonly PauseManager _pauseManager;

        protected SpriteFactoryBase(SpriteDependencies spriteDependencies, ILayoutManager layoutManager, TweenFactory tweenFactory,
                                    StateManager stateManager, PauseManager pauseManager)
        {
            SpriteDependencies = spriteDependencies;
            LayoutManager = layoutManager;
            TweenFactory = tweenFactory;
            StateManager = stateManager;
            _pauseManager = pauseManager;
        }

        protected SpriteDependencies SpriteDependencies { get; private set; }
        protected ILayoutManager LayoutManager { get; private set; }
        protected TweenFactory TweenFactory { get; private set; }
        protected StateManager StateManager { get; private set; }

        /// <summary>The pausable is paused and resumed with the game until it is disposed.</summary>
        protected void AddToPauseManagerAndSetUpRemoval<T>(T pausable) where T : Sprite, IPausable
        {
            _pauseManager.Add(pausable);
            pausable.Disposed += (sender, args) => _pauseManager.Remove(pausable);
        }
    }
}
