/*
 * Creates audio and sprite asset managers for a given media set. The constructor accepts concrete
 * factory and manager types but stores them as interfaces. Every manager it creates shares those
 * same instances, and only the media set differs per call. Audio managers get the audio factory
 * and state manager. Sprite managers get the animation, text, video and graphic factories, the
 * state manager and the audio manager.
 */
using Lanvania.Activities.Sprites;
using Lanvania.Common.Error;
using Lanvania.Framework;
using Lanvania.Interface.Factory;
using Lanvania.Interface.Manager;
using Lanvania.Interface.Media;
using Lanvania.Interface.Sprites;

using UnityEngine;
using Uniject;
using Lanvania.Activities;
using Lanvania.Activities.Media;

namespace Lanvania.Framework.Sprites.Factories
{
    public class AssetManagerFactory : IAssetManagerFactory
    {
        private readonly IAnimationFactory _animationFactory;
        private readonly IVideoFactory _videoFactory;
        private readonly IGraphicFactory _graphicFactory;
        private readonly ITextFactory _textFactory;
        private readonly IAudioFactory _audioFactory;
        private readonly IStateManager _stateManager;
        private readonly IAudioManager _audioManager;

        public AssetManagerFactory(AnimationFactory animationFactory,
                                   VideoFactory videoFactory,
                                   GraphicFactory graphicFactory,
                                   TextFactory textFactory,
                                   AudioFactory audioFactory,
                                   StateManager stateManager,
								   AudioManager audioManager)
        {
            _animationFactory = animationFactory;
            _videoFactory = videoFactory;
            _graphicFactory = graphicFactory;
            _textFactory = textFactory;
            _audioFactory = audioFactory;
            _stateManager = stateManager;
            _audioManager = audioManager;
        }

		public IAudioAssetManager CreateAudioManager(IMediaSet mediaSet)
		{
			return new AudioAssetManager(_audioFactory, _stateManager, mediaSet);
		}

		public ISpriteAssetManager<T> CreateSpriteManager<T>(IMediaSet mediaSet)
			where T : class, ISprite
		{
			// T is limited to reference types implementing ISprite and is passed through to
			// SpriteAssetManager unchanged.
			return new SpriteAssetManager<T>(_animationFactory,
											  _textFactory,
											  _videoFactory,
											  _graphicFactory,
											  _stateManager,
											  mediaSet,
											  _audioManager);
		}	
	}
}
