/*
 * Loads the video during construction: it looks the name up in the media set, builds a loader for
 * the record and, once the media element exists, hands its movie texture to the controller and
 * sets IsDownloaded.
 */
using Lanvania.Activities.Media;
using Lanvania.Interface.Event;
using Lanvania.Interface.Manager;
using Lanvania.Interface.Media;
using Lanvania.Interface.Sprites;
using Uniject.ActivityFramework;

namespace Lanvania.Activities.Sprites
{
    /// <summary>
    /// A video of the media set, shown by its controller once downloaded.
    /// </summary>
    public class Video : Sprite, IVideo
    {
        private readonly IVideoController _videoController;

        public Video(IMediaSet mediaSet, string mediaName, ISprite parent, IVideoController videoController, ILayoutManager layoutManager,
                     MediaElementLoaderFactory mediaElementLoaderFactory, TweenFactory tweenFactory, StateManager stateManager)
            : base(mediaName, parent, videoController, layoutManager, tweenFactory, stateManager)
        {
            _videoController = videoController;
            var record = mediaSet.GetMediaRecord(mediaName) as VideoRecord;
            // A missing name or a record of another kind counts as downloaded at once, leaving the
            // controller uninitialized.
            if (record == null)
            {
                Logger.Warning("No video '" + mediaName + "' in the media set");
                IsDownloaded = true;
                return;
            }
            var loader = mediaElementLoaderFactory.Create(record);
            // An element already loaded is used at once; otherwise the handler is attached before
            // Load so a completion raised during Load is not missed.
            if (loader.MediaElement != null) Loaded(loader.MediaElement);
            else
            {
                loader.LoadCompleted += (sender, e) => Loaded(e.MediaElement);
                loader.Load();
            }
        }

        public override SpriteType SpriteType
        {
            get { return SpriteType.Graphic; }
        }

        public bool IsDownloaded { get; private set; }

        public DownloadWaitEvent Download()
        {
            return new DownloadWaitEvent(this);
        }

        private void Loaded(MediaElement element)
        {
            var video = element as VideoElement;
            // An element that is not a VideoElement leaves the controller uninitialized but still
            // ends the download.
            if (video != null) _videoController.Initialize(video.MovieTexture);
            IsDownloaded = true;
        }
    }
}
