/*
 * Creates each Video with its own controller from the controller factory, sharing one media
 * element loader factory and the base factory's layout, tween and state managers; a Video starts
 * loading in its constructor, so calling Create begins the download.
 */
using Lanvania.Activities.Media;
using Lanvania.Interface.Factory;
using Lanvania.Interface.Manager;
using Lanvania.Interface.Media;
using Lanvania.Interface.Sprites;
using Uniject.ActivityFramework;

namespace Lanvania.Activities.Sprites
{
    /// <summary>
    /// Builds videos, each with its own controller.
    /// </summary>
    public class VideoFactory : SpriteFactoryBase, IVideoFactory
    {
        private readonly IVideoControllerFactory _videoControllerFactory;
        private readonly MediaElementLoaderFactory _mediaElementLoaderFactory;

        public VideoFactory(IVideoControllerFactory videoControllerFactory, MediaElementLoaderFactory mediaElementLoaderFactory,
                            SpriteDependencies spriteDependencies, ILayoutManager layoutManager, TweenFactory tweenFactory, StateManager stateManager,
                            PauseManager pauseManager)
            : base(spriteDependencies, layoutManager, tweenFactory, stateManager, pauseManager)
        {
            _videoControllerFactory = videoControllerFactory;
            _mediaElementLoaderFactory = mediaElementLoaderFactory;
        }

        public IVideo Create(IMediaSet mediaSet, string mediaName, ISprite parent = null)
        {
            // The pause manager is kept by the base only; the video gets the media set and name
            // and looks its record up itself.
            return new Video(mediaSet, mediaName, parent, _videoControllerFactory.CreateVideo(), LayoutManager, _mediaElementLoaderFactory,
                             TweenFactory, StateManager);
        }
    }
}
