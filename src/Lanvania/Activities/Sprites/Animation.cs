/*
 * Loads an animation record from the media set and hands its JSON text and texture to the
 * animation controller. Once that is done, or when there is no record, IsDownloaded turns true so
 * a download wait can end. Play goes through _internal_Start, and the IPausable callbacks OnStart,
 * OnStop, OnPause and OnResume forward straight to the controller. IsPlaying combines the start
 * flag, the pause count and the controller's own state.
 */
using Lanvania.Activities.Media;
using Lanvania.Interface.Event;
using Lanvania.Interface.Framework;
using Lanvania.Interface.Manager;
using Lanvania.Interface.Media;
using Lanvania.Interface.Sprites;
using Uniject.ActivityFramework;

namespace Lanvania.Activities.Sprites
{
    /// <summary>
    /// A frame animation of the media set, played by its controller once downloaded; the pause manager pauses it.
    /// </summary>
    public class Animation : Sprite, IAnimation, IPausable, IDownloadable
    {
        private readonly IAnimationController _animationController;

        public Animation(IMediaSet mediaSet, string mediaName, ISprite parent, IAnimationController animationController, ILayoutManager layoutManager,
                         FlashManager flashManager, TweenFactory tweenFactory, StateManager stateManager, MediaElementLoaderFactory mediaElementLoaderFactory)
            : base(mediaName, parent, animationController, layoutManager, tweenFactory, stateManager)
        {
            _animationController = animationController;
            FlashManager = flashManager;
            var record = mediaSet.GetMediaRecord(mediaName) as AnimationRecord;
            // A missing record, or one that is not an AnimationRecord, is logged and treated as
            // downloaded, so waits never block on it. MediaElementLoader then stays null and the
            // controller is never initialized.
            if (record == null)
            {
                Logger.Warning("No animation '" + mediaName + "' in the media set");
                IsDownloaded = true;
                return;
            }
            MediaElementLoader = mediaElementLoaderFactory.Create(record);
            // An element the loader already holds is used at once; otherwise the handler is
            // attached before Load so the completion cannot be missed.
            if (MediaElementLoader.MediaElement != null) Loaded(MediaElementLoader.MediaElement);
            else
            {
                MediaElementLoader.LoadCompleted += (sender, e) => Loaded(e.MediaElement);
                MediaElementLoader.Load();
            }
        }

        public override SpriteType SpriteType
        {
            get { return SpriteType.Animation; }
        }

        private void Loaded(MediaElement element)
        {
            var animation = element as AnimationElement;
            // An element of another type still marks the animation downloaded, leaving the
            // controller uninitialized.
            if (animation != null) _animationController.Initialize(animation.JsonText, animation.Texture);
            IsDownloaded = true;
        }

        public bool IsDownloaded { get; private set; }
        public IMediaElementLoader MediaElementLoader { get; private set; }

        public DownloadWaitEvent Download()
        {
            return new DownloadWaitEvent(this);
        }

        /// <summary>Plays it now, or when the game resumes if paused.</summary>
        public void Play()
        {
            this._internal_Start();
        }

        public bool HasStartBeenCalled { get; set; }
        public bool HasOnStartedBeenCalled { get; set; }
        /// <summary>
        /// Any count above zero means paused: 2 is paused, 0 is not.
        /// </summary>
        public int PauseCount { get; set; }

        public bool IsPaused
        {
            get { return PauseCount > 0; }
        }

        public bool IsPlaying
        {
            get { return HasStartBeenCalled && !IsPaused && _animationController.IsPlaying; }
        }

        public void OnStart()
        {
            _animationController.Play();
        }

        public void OnStop()
        {
            _animationController.Stop();
        }

        public void OnPause()
        {
            _animationController.Pause();
        }

        public void OnResume()
        {
            _animationController.Resume();
        }
    }
}
