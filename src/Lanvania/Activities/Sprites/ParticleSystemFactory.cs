/*
 * Creates particle system sprites, each with a controller from the particle controller factory and
 * the base class's layout, tween and state services.
 */
using Lanvania.Interface.Factory;
using Lanvania.Interface.Manager;
using Lanvania.Interface.Sprites;
using Lanvania.Interface.Tween;
using Uniject;
using Uniject.ActivityFramework;
using Uniject.Impl;

namespace Lanvania.Activities.Sprites
{
    public class ParticleSystemFactory : SpriteFactoryBase, IParticleSystemFactory
    {
        private readonly IParticleSystemControllerFactory _particleSystemControllerFactory;

        public ParticleSystemFactory(IParticleSystemControllerFactory particleControllerFactory,
                                     SpriteDependencies spriteDependencies, ILayoutManager layoutManager, TweenFactory tweenFactory, StateManager stateManager, PauseManager pauseManager)
            : base(spriteDependencies, layoutManager, tweenFactory, stateManager, pauseManager)
        {
            _particleSystemControllerFactory = particleControllerFactory;
        }
		
        public IParticleSystem Create(string mediaName, ISprite parent = null)
        {
            // The media name goes both to the controller factory and to the sprite.
            return new ParticleSystem(mediaName, parent, _particleSystemControllerFactory.Create(mediaName), LayoutManager, TweenFactory, StateManager);
        }

        public IParticleSystem Create(ISprite parent = null)
        {
            // Uses the controller factory's parameterless Create and the ParticleSystem
            // constructor without a media name.
            return new ParticleSystem(parent, _particleSystemControllerFactory.Create(), LayoutManager, TweenFactory, StateManager);
        }
    }
}
