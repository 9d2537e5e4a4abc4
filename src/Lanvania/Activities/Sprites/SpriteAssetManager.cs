/*
 * Fills a dictionary of sprites by key: Add picks a factory from the sprite interface T, builds
 * the sprite from a given or the current media set, stores it and, when it is downloadable,
 * registers its download with the state manager so it is waited for. ChangeTargetMediaSet changes
 * the set used by later adds only.
 */
using System.Collections.Generic;
using Lanvania.Common.Error;
using Lanvania.Interface.Factory;
using Lanvania.Interface.Manager;
using Lanvania.Interface.Media;
using Lanvania.Interface.Sprites;

namespace Lanvania.Activities.Sprites
{
    /// <summary>
    /// Builds an activity's sprites by key from its media set, as the kind of sprite asked for (animation, text,
    /// video or graphic; a text's media name is its text), and hands their downloads to the state manager to wait for.
    /// </summary>
    public class SpriteAssetManager<T> : Dictionary<string, T>, ISpriteAssetManager<T> where T : class, ISprite
    {
        private readonly IAnimationFactory _animationFactory;
        private readonly ITextFactory _textFactory;
        private readonly IVideoFactory _videoFactory;
        private readonly IGraphicFactory _graphicFactory;
        private readonly IStateManager _stateManager;
        private readonly IAudioManager _audioManager;
        /// <summary>
        /// Not readonly, as ChangeTargetMediaSet replaces it; sprites already built keep the set
        /// they were made from.
        /// </summary>
        private IMediaSet _mediaSet;

        public SpriteAssetManager(IAnimationFactory animationFactory, ITextFactory textFactory, IVideoFactory videoFactory, IGraphicFactory graphicFactory,
                                  IStateManager stateManager, IMediaSet mediaSet, IAudioManager audioManager)
        {
            _animationFactory = animationFactory;
            _textFactory = textFactory;
            _videoFactory = videoFactory;
            _graphicFactory = graphicFactory;
            _stateManager = stateManager;
            _mediaSet = mediaSet;
            _audioManager = audioManager;
        }

        public void Add(string key, string mediaName, ISprite parent = null, IMediaSet mediaSet = null, bool waitForDownload = true)
        {
            // A set passed for one call overrides the target just for that sprite.
            var set = mediaSet ?? _mediaSet;
            ISprite sprite;
            // T is matched exactly, so only these interfaces work: ISprite gets a graphic, and a
            // concrete class such as Text throws.
            if (typeof(T) == typeof(IAnimation)) sprite = _animationFactory.Create(set, mediaName, parent);
            else if (typeof(T) == typeof(IText)) sprite = _textFactory.Create(mediaName, parent);
            else if (typeof(T) == typeof(IVideo)) sprite = _videoFactory.Create(set, mediaName, parent);
            else if (typeof(T) == typeof(IGraphic) || typeof(T) == typeof(ISprite)) sprite = _graphicFactory.Create(set, mediaName, parent);
            else throw new UnsupportedSpriteTypeException(typeof(T));
            // The indexer replaces a sprite already under the key rather than throwing.
            this[key] = (T)sprite;
            var downloadable = sprite as IDownloadable;
            if (waitForDownload && downloadable != null) _stateManager.WaitFor(downloadable.Download());
        }

        public bool TryAdd(string key, string mediaName, ISprite parent = null, bool waitForDownload = true)
        {
            // An existing key returns false before any sprite is built; the current target set is
            // always used.
            if (ContainsKey(key)) return false;
            Add(key, mediaName, parent, null, waitForDownload);
            return true;
        }

        public void ChangeTargetMediaSet(IMediaSet newMediaSet)
        {
            _mediaSet = newMediaSet;
        }
    }
}
