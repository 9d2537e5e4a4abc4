/*
 * Builds a button from up to three graphics of the media set: normal, highlight and depressed. It
 * switches their visibility as presses begin and end and as the highlight changes. SetUp wires the
 * press events to ShowPressed, which swaps in the depressed graphic and gives a short bounce. On
 * release it restores normal or highlight to match the current highlight state. Size falls back to
 * the normal graphic until a size is set; Gray and Ungray tint the children; IsDownloaded waits on
 * every graphic held.
 */
using Lanvania.Common;
using Lanvania.Interface.Event;
using Lanvania.Interface.Manager;
using Lanvania.Interface.Media;
using Lanvania.Interface.Sprites;
using Uniject.ActivityFramework;

namespace Lanvania.Activities.Sprites
{
    /// <summary>
    /// A pressable rectangle holding its normal graphic and, if given, a highlight and a depressed graphic: the
    /// depressed one shows while the press lasts, the highlight one while highlighted. Until resized it is the
    /// size of its normal graphic.
    /// </summary>
    public class ButtonSprite : Sprite, IButtonSprite
    {
        private static readonly Color GrayTint = new Color(128, 128, 128);
        private readonly IGraphic _normal;
        private readonly IGraphic _highlight;
        /// <summary>
        /// True from PressBegan until PressEnded, so ShowHighlight can leave the depressed graphic
        /// in view during a press.
        /// </summary>
        private bool _pressing;

        public ButtonSprite(IMediaSet mediaSet, string mediaNameNormal, string mediaNameHighlight, string mediaNameDepressed, ISprite parent,
                            IRectangleController rectangleController, ILayoutManager layoutManager, FlashManager flashManager,
                            GraphicFactory graphicFactory, TweenFactory tweenFactory, StateManager stateManager)
            : base(mediaNameNormal, parent, rectangleController, layoutManager, tweenFactory, stateManager)
        {
            FlashManager = flashManager;
            _normal = graphicFactory.Create(mediaSet, mediaNameNormal, this);
            _highlight = mediaNameHighlight == null ? null : graphicFactory.Create(mediaSet, mediaNameHighlight, this);
            ButtonDepressed = mediaNameDepressed == null ? null : graphicFactory.Create(mediaSet, mediaNameDepressed, this);
            SetUp();
        }

        /// <summary>
        /// This overload loads from resource paths and has no highlight graphic, so highlighting
        /// falls back to the base coral tint.
        /// </summary>
        public ButtonSprite(IMediaSet mediaSet, string mediaNameNormal, string normalResourcePath, string mediaNameDepressed,
                            string depressedResourcePath, ISprite parent, IRectangleController rectangleController,
                            ILayoutManager layoutManager, FlashManager flashManager, GraphicFactory graphicFactory,
                            TweenFactory tweenFactory, StateManager stateManager)
            : base(mediaNameNormal, parent, rectangleController, layoutManager, tweenFactory, stateManager)
        {
            FlashManager = flashManager;
            _normal = graphicFactory.Create(mediaSet, mediaNameNormal, normalResourcePath, this);
            ButtonDepressed = mediaNameDepressed == null ? null
                : graphicFactory.Create(mediaSet, mediaNameDepressed, depressedResourcePath, this);
            SetUp();
        }

        private void SetUp()
        {
            if (_highlight != null) _highlight.Visible = false;
            // Only the normal graphic starts visible; the others appear when pressed or
            // highlighted.
            if (ButtonDepressed != null) ButtonDepressed.Visible = false;
            IsJiggable = true;
            PressBegan += (sender, e) => ShowPressed(true);
            PressEnded += (sender, e) => ShowPressed(false);
            // Marks the button enabled from the start, whereas a base sprite's enabled flag starts
            // false.
            Enable();
        }

        public override SpriteType SpriteType
        {
            get { return SpriteType.Rectangle; }
        }

        public IGraphic ButtonDepressed { get; set; }

        /// <summary>A jiggable button gives a small bounce when pressed.</summary>
        public bool IsJiggable { get; set; }

        public bool IsResized { get; private set; }

        public override double Width
        {
            // While base width and height are both 0, the normal graphic's size is reported, so a
            // 120x40 graphic makes a 120x40 button. Once either is set, the base value is
            // returned, even if the other is still 0.
            get { return base.Width == 0 && base.Height == 0 ? _normal.Width : base.Width; }
            set { base.Width = value; }
        }

        public override double Height
        {
            get { return base.Width == 0 && base.Height == 0 ? _normal.Height : base.Height; }
            set { base.Height = value; }
        }

        public override int NaturalWidth
        {
            get { return _normal.NaturalWidth; }
        }

        public override int NaturalHeight
        {
            get { return _normal.NaturalHeight; }
        }

        public override void Resize(double newWidth, double newHeight, bool maintainAspectRatio, bool resizeChildren = true, bool repositionChildren = false)
        {
            // Set before the base resize, and it stays true from the first resize on.
            IsResized = true;
            base.Resize(newWidth, newHeight, maintainAspectRatio, resizeChildren, repositionChildren);
        }

        private void ShowPressed(bool pressed)
        {
            _pressing = pressed;
            // Without a depressed graphic the visible graphics are left alone, and only the bounce
            // shows the press.
            if (ButtonDepressed != null)
            {
                ButtonDepressed.Visible = pressed;
                _normal.Visible = !pressed;
                // The highlight is hidden while pressed so it cannot cover the depressed graphic;
                // release re-applies it below.
                if (_highlight != null) _highlight.Visible = false;
            }
            if (!pressed)
            {
                // On release, normal or highlight (or the tint) is chosen again from the current
                // highlight state, undoing the swap above.
                ShowHighlight(((IHighlightable)this).IsHighlighted);
            }
            else if (IsJiggable)
            {
                var location = Location;
                // Jumps 2 units right and down, then bounces back over 200 ms: (50, 30) jumps to
                // (52, 32) and settles at (50, 30).
                Location = new Point(location.X + 2, location.Y + 2);
                BounceTo(location, 200);
            }
        }

        /// <summary>The highlight graphic in place of the normal one, or a coral tint when there is none.</summary>
        protected override void ShowHighlight(bool on)
        {
            if (_highlight == null)
            {
                base.ShowHighlight(on);
                return;
            }
            // During a press with a depressed graphic, highlight changes are ignored; the release
            // step applies the latest state.
            if (_pressing && ButtonDepressed != null) return;
            _highlight.Visible = on;
            _normal.Visible = !on;
        }

        public void Gray()
        {
            SetTintOfGraphics(GrayTint);
        }

        public void Ungray()
        {
            SetTintOfGraphics(null);
        }

        private void SetTintOfGraphics(Color? tint)
        {
            // Each child's controller gets the tint: mid-gray (128 per channel) from Gray, or null
            // from Ungray, which clears it.
            foreach (var child in Children)
            {
                child.SpriteController.SetTint(tint);
            }
        }

        public bool IsDownloaded
        {
            get
            {
                // Absent highlight or depressed graphics count as done, so only the graphics that
                // exist are waited on.
                return _normal.IsDownloaded && (_highlight == null || _highlight.IsDownloaded) &&
                       (ButtonDepressed == null || ButtonDepressed.IsDownloaded);
            }
        }

        public DownloadWaitEvent Download()
        {
            return new DownloadWaitEvent(this);
        }
    }
}
