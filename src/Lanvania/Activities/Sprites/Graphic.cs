/*
 * Looks up a graphic record in the media set and asks the loader factory for a loader, with a
 * readable texture when requested. When the element arrives, its texture goes to the image
 * controller and the graphic is marked downloaded. In every case an unsized graphic is then sized
 * to the bitmap, whose width and height the controller supplies as NaturalWidth and NaturalHeight.
 * A null media set or a missing record skips loading and counts as already downloaded.
 */
using Lanvania.Common.Effects;
using Lanvania.Activities.Media;
using Lanvania.Interface.Event;
using Lanvania.Interface.Manager;
using Lanvania.Interface.Media;
using Lanvania.Interface.Sprites;
using Uniject.ActivityFramework;

namespace Lanvania.Activities.Sprites
{
    /// <summary>
    /// An image of the media set. Its download starts when it is built; once loaded the bitmap is shown, and a
    /// graphic not yet given a size takes the bitmap's.
    /// </summary>
    public class Graphic : Sprite, IGraphic
    {
        protected readonly IImageController ImageController;
        protected readonly BlinkManager BlinkManager;
        private readonly bool _readable;

        public IEffect GrayEffect { get; set; }

        public Graphic(IMediaSet mediaSet, string mediaName, IImageController imageController, bool readable, ISprite parent,
                       ILayoutManager layoutManager, BlinkManager blinkManager, FlashManager flashManager,
                       MediaElementLoaderFactory mediaElementLoaderFactory, TweenFactory tweenFactory, StateManager stateManager)
            : base(mediaName, parent, imageController, layoutManager, tweenFactory, stateManager)
        {
            ImageController = imageController;
            BlinkManager = blinkManager;
            FlashManager = flashManager;
            _readable = readable;
            // A record that is not a GraphicRecord counts as none, the same as a null media set.
            var record = mediaSet == null ? null : mediaSet.GetMediaRecord(mediaName) as GraphicRecord;
            if (record == null)
            {
                // Nothing to download: a graphic from the resources, or a name the media set lacks.
                if (imageController.BitmapWidth == 0) Logger.Warning("No graphic '" + mediaName + "' in the media set");
                // The warning is only logged when the controller holds no bitmap yet (width 0);
                // either way waits end here.
                IsDownloaded = true;
                ShowBitmapSize();
                return;
            }
            // The same readable flag goes to InitializeBitmap later, so the loaded texture and the
            // bitmap agree.
            MediaElementLoader = mediaElementLoaderFactory.Create(record,
                readable ? MediaElementCreationFlags.ReadableTexture : MediaElementCreationFlags.None);
            if (MediaElementLoader.MediaElement != null)
            {
                Loaded(MediaElementLoader.MediaElement);
            }
            else
            {
                // Attached before Load, so a completion raised during Load is still caught.
                MediaElementLoader.LoadCompleted += (sender, e) => Loaded(e.MediaElement);
                MediaElementLoader.Load();
            }
        }

        public override SpriteType SpriteType
        {
            get { return SpriteType.Graphic; }
        }

        public override int NaturalWidth
        {
            get { return ImageController.BitmapWidth; }
        }

        public override int NaturalHeight
        {
            get { return ImageController.BitmapHeight; }
        }

        public bool IsDownloaded { get; private set; }

        public IMediaElementLoader MediaElementLoader { get; private set; }

        public DownloadWaitEvent Download()
        {
            return new DownloadWaitEvent(this);
        }

        private void Loaded(MediaElement element)
        {
            var graphic = element as GraphicElement;
            if (graphic != null)
            {
                ImageController.InitializeBitmap(graphic.Texture, _readable);
            }
            IsDownloaded = true;
            ShowBitmapSize();
        }

        private void ShowBitmapSize()
        {
            // Only a sprite still at 0x0 is sized: a 64x32 bitmap makes it 64x32, while one
            // already sized, even to 10x0, is left alone.
            if (Width == 0 && Height == 0)
            {
                Resize(NaturalWidth, NaturalHeight);
            }
        }
    }
}
