/*
 * Keeps a tree of sprites, each holding its location relative to its parent, its size, visibility,
 * z-index and layer. Every change is mirrored to the sprite's controller, which draws it. Screen
 * position, shown state and layer are worked out by walking up the parent chain, while visibility
 * changes and resizes walk down to the children. The input manager raises presses through the
 * internal Raise methods, and motions are tweens that drive Location. A sprite joins the layout
 * manager when built and leaves it, along with its children and controller, on Dispose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lanvania.Common;
using Lanvania.Common.Extensions;
using Lanvania.Interface.Framework;
using Lanvania.Interface.Manager;
using Lanvania.Interface.Sprites;
using Lanvania.Interface.Tween;
using Uniject.ActivityFramework;

namespace Lanvania.Activities.Sprites
{
    /// <summary>
    /// Base of every sprite: a location relative to its parent sprite, a size, visibility that the children follow,
    /// press events from the input manager, and slide and bounce motions. The controller shows it in the scene.
    /// </summary>
    public abstract class Sprite : ISprite
    {
        /// <summary>
        /// Only ChangeParentTo and Dispose edit this list, keeping it in step with each child's
        /// _parent.
        /// </summary>
        private readonly List<Sprite> _children = new List<Sprite>();
        /// <summary>
        /// Free per-sprite storage exposed through Vars.
        /// </summary>
        private readonly Dictionary<string, object> _vars = new Dictionary<string, object>();
        private Sprite _parent;
        private Point _location;
        private double _width;
        private double _height;
        private double _opacity = 1;
        private bool _visible = true;
        private bool _enabled;
        private int _zIndex;
        private int? _layer;
        /// <summary>
        /// The running slide or bounce, which is stopped before a new one starts so two of them
        /// never move the sprite at once.
        /// </summary>
        private ITween _motion;

        protected Color _color = Colors.White;
        protected readonly ILayoutManager LayoutManager;
        protected readonly TweenFactory TweenFactory;
        protected readonly StateManager StateManager;

        /// <summary>Set by the sprites that can flash.</summary>
        protected FlashManager FlashManager { get; set; }

        protected Sprite(string mediaName, ISprite parent, ISpriteController controller, ILayoutManager layoutManager,
                         TweenFactory tweenFactory, StateManager stateManager)
        {
            MediaName = mediaName;
            SpriteController = controller;
            LayoutManager = layoutManager;
            TweenFactory = tweenFactory;
            StateManager = stateManager;
            // The controller carries the media name unless renamed later, as ScreenWindow and
            // KeyboardSprite do.
            controller.Name = mediaName;
            if (parent != null)
            {
                // A new sprite keeps location (0, 0) relative to its parent rather than keeping a
                // screen spot.
                ChangeParentTo(parent, false);
            }
            // Every sprite stays in the layout manager from construction until Dispose removes it.
            layoutManager.Add(this);
        }

        public event EventHandler<PressEventArgs> Pressed;
        public event EventHandler<PressEventArgs> PressBegan;
        public event EventHandler<PressEventArgs> PressMoved;
        public event EventHandler<PressEventArgs> PressEnded;
        public event EventHandler Disposed;

        public string MediaName { get; private set; }
        public ISpriteController SpriteController { get; private set; }
        public abstract SpriteType SpriteType { get; }

        protected ILogger Logger
        {
            get { return StateManager.Logger; }
        }

        public ISprite ParentSprite
        {
            get { return _parent; }
        }

        public IDictionary<string, object> Vars
        {
            get { return _vars; }
        }

        public IEnumerable<ISprite> Children
        {
            get { return _children; }
        }

        #region Position and size

        public virtual Point Location
        {
            get { return _location; }
            set
            {
                _location = value;
                // The z-index goes along with every location, so the controller always gets both
                // together.
                SpriteController.SetLocation(value, _zIndex);
            }
        }

        public double X
        {
            get { return Location.X; }
            set { Location = new Point(value, Location.Y); }
        }

        public double Y
        {
            get { return Location.Y; }
            set { Location = new Point(Location.X, value); }
        }

        /// <summary>Where the sprite is drawn: its parent's screen position plus its own base location.</summary>
        public double ScreenX
        {
            // Base locations are summed up the chain: a parent at screen (100, 50) with a child at
            // (10, 5) gives (110, 55).
            get { return (_parent == null ? 0 : _parent.ScreenX) + _location.X; }
        }

        public double ScreenY
        {
            get { return (_parent == null ? 0 : _parent.ScreenY) + _location.Y; }
        }

        public Rect ScreenRect
        {
            get { return new Rect(ScreenX, ScreenY, Width, Height); }
        }

        public virtual double Width
        {
            get { return _width; }
            set
            {
                _width = value;
                // Height is read through its virtual getter, so a subclass's fallback height goes
                // along with the new width.
                SpriteController.SetSize(value, Height);
            }
        }

        public virtual double Height
        {
            get { return _height; }
            set
            {
                _height = value;
                SpriteController.SetSize(Width, value);
            }
        }

        public virtual int NaturalWidth
        {
            // Convert.ToInt32 rounds halves to even: a width of 10.5 gives 10, and 11.5 gives 12.
            get { return Convert.ToInt32(Width); }
        }

        public virtual int NaturalHeight
        {
            get { return Convert.ToInt32(Height); }
        }

        public void Resize(double scaleFactor, bool resizeChildren = true)
        {
            // Aspect ratio is kept: a factor of 0.5 takes 200x100 to 100x50, and the children
            // shrink by the same factor.
            Resize(Width * scaleFactor, Height * scaleFactor, true, resizeChildren);
        }

        public virtual void Resize(double newWidth, double newHeight)
        {
            // Only this sprite's size changes; children and locations are untouched.
            Width = newWidth;
            Height = newHeight;
        }

        /// <summary>
        /// Children are scaled by the same factors; with repositionChildren their locations are scaled too. Keeping
        /// the aspect ratio takes the height from the width's factor.
        /// </summary>
        public virtual void Resize(double newWidth, double newHeight, bool maintainAspectRatio, bool resizeChildren = true, bool repositionChildren = false)
        {
            // A zero width gives a factor of 1 instead of dividing by zero, so children then keep
            // their widths.
            var scaleX = Width > 0 ? newWidth / Width : 1;
            var scaleY = maintainAspectRatio ? scaleX : (Height > 0 ? newHeight / Height : 1);
            Width = newWidth;
            // Height here is still the old value. With the aspect ratio kept, newHeight is
            // ignored: 100x50 asked for 200x80 becomes 200x100. Without it the result is 200x80,
            // and children scale by 2 and 1.6.
            Height = maintainAspectRatio && Height > 0 ? Height * scaleX : newHeight;
            if (!resizeChildren) return;
            foreach (var child in _children)
            {
                // Each child recurses with its own size times the factors, so the whole subtree
                // scales.
                child.Resize(child.Width * scaleX, child.Height * scaleY, maintainAspectRatio, true, repositionChildren);
                if (repositionChildren)
                {
                    // Locations scale about the parent's origin: a child at (10, 20) with factors
                    // 2 and 1.6 moves to (20, 32).
                    child.Location = new Point(child.Location.X * scaleX, child.Location.Y * scaleY);
                }
            }
        }

        public void ChangeParentTo(ISprite parent, bool keepScreenLocation)
        {
            // The screen position is taken before the parent changes, since afterwards ScreenX
            // would add the new parent's position.
            var screen = new Point(ScreenX, ScreenY);
            if (_parent != null)
            {
                _parent._children.Remove(this);
            }
            // The cast requires the parent to be a Sprite; any other ISprite throws
            // InvalidCastException.
            _parent = (Sprite)parent;
            if (_parent != null)
            {
                _parent._children.Add(this);
            }
            SpriteController.SetParent(_parent == null ? null : _parent.SpriteController);
            if (keepScreenLocation)
            {
                // A sprite shown at (110, 55), moved under a parent at screen (40, 40), gets
                // location (70, 15) and stays put on screen.
                Location = screen - (_parent == null ? new Point(0, 0) : new Point(_parent.ScreenX, _parent.ScreenY));
            }
            // Shown state depends on the parent chain, so it is refreshed for this sprite and its
            // whole subtree.
            UpdateShown();
        }

        public bool HitTest(Point point)
        {
            return ScreenRect.Contains(point);
        }

        #endregion

        #region Visibility, order and input

        public bool Visible
        {
            get { return _visible; }
            set
            {
                _visible = value;
                UpdateShown();
            }
        }

        /// <summary>Shows or hides the sprite; its children are shown with it.</summary>
        public void HideOrShowChildWithParent(bool show)
        {
            Visible = show;
        }

        /// <summary>Shown when it and all its parents are visible.</summary>
        public bool IsShown
        {
            // A hidden parent hides every descendant, whatever their own Visible says.
            get { return _visible && (_parent == null || _parent.IsShown); }
        }

        private void UpdateShown()
        {
            // The controller gets the combined state, so a child whose own Visible is true still
            // vanishes with its parent.
            SpriteController.SetVisible(IsShown);
            foreach (var child in _children)
            {
                child.UpdateShown();
            }
        }

        public int ZIndex
        {
            get { return _zIndex; }
            set
            {
                _zIndex = value;
                SpriteController.SetLocation(_location, value);
            }
        }

        /// <summary>The layer set on this sprite or, failing that, on its nearest parent.</summary>
        public int Layer
        {
            // A sprite without its own layer, under a parent set to the UI layer, reports that
            // layer; with no layer anywhere up the chain it is 0.
            get { return _layer ?? (_parent == null ? 0 : _parent.Layer); }
        }

        public void SetLayer(int layer)
        {
            _layer = layer;
            SpriteController.SetLayer(layer);
        }

        public bool IsEnabled
        {
            get { return _enabled; }
        }

        /// <summary>
        /// Only the flag changes; other code reads it through IsEnabled.
        /// </summary>
        public void Enable()
        {
            _enabled = true;
        }

        public void Disable()
        {
            _enabled = false;
        }

        /// <summary>The input manager's press, began, moved or ended, at a point of the screen.</summary>
        internal void RaisePressBegan(Point point)
        {
            PressBegan.RaiseEvent(this, new PressEventArgs { Point = point });
        }

        internal void RaisePressMoved(Point point)
        {
            PressMoved.RaiseEvent(this, new PressEventArgs { Point = point });
        }

        /// <summary>A press that ends on the sprite it began on is also a Pressed.</summary>
        internal void RaisePressEnded(Point point, bool pressed)
        {
            // PressEnded always comes first, then Pressed when the press counts as one on this
            // sprite.
            PressEnded.RaiseEvent(this, new PressEventArgs { Point = point });
            if (pressed)
            {
                Pressed.RaiseEvent(this, new PressEventArgs { Point = point });
            }
        }

        #endregion

        #region Colour and highlight

        public virtual double Opacity
        {
            get { return _opacity; }
            set { _opacity = value; }
        }

        public virtual void SetColor(Color color)
        {
            _color = color;
        }

        public Color GetColor()
        {
            return _color;
        }

        bool IHighlightable.IsHighlighted { get; set; }

        bool IHighlightable.IsFlashing { get; set; }

        void IHighlightable._Highlight()
        {
            ShowHighlight(true);
        }

        void IHighlightable._Unhighlight()
        {
            ShowHighlight(false);
        }

        void IHighlightable.AddToFlashManager()
        {
            // Needs FlashManager to have been set, as the flashing sprites do in their
            // constructors.
            FlashManager.StartFlashing(this);
        }

        void IHighlightable.RemoveFromFlashManager()
        {
            FlashManager.StopFlashing(this);
        }

        /// <summary>Tints the sprite coral while highlighted.</summary>
        protected virtual void ShowHighlight(bool on)
        {
            SpriteController.SetTint(on ? Colors.Coral : (Color?)null);
        }

        #endregion

        #region Motion

        /// <summary>Moves at an even pace to the location, in the given milliseconds.</summary>
        public ITween SlideTo(Point location, float milliseconds)
        {
            return MoveTo(location, milliseconds, null);
        }

        /// <summary>Moves to the location, passing it a little and settling back.</summary>
        public ITween BounceTo(Point location, float milliseconds)
        {
            return MoveTo(location, milliseconds, TweenFactory.Overshoot);
        }

        private ITween MoveTo(Point target, float milliseconds, Func<double, double> ease)
        {
            if (_motion != null)
            {
                _motion.Stop();
            }
            // The start is captured now, so the path runs from where the sprite stood when the
            // motion began.
            var start = Location;
            _motion = TweenFactory.Create(milliseconds,
                t => Location = new Point(start.X + (target.X - start.X) * t, start.Y + (target.Y - start.Y) * t), ease);
            return _motion;
        }

        #endregion

        public virtual void Dispose()
        {
            if (_motion != null)
            {
                _motion.Stop();
            }
            // Iterates over a copy, because each child's Dispose removes it from this list.
            foreach (var child in _children.ToList())
            {
                child.Dispose();
            }
            if (_parent != null)
            {
                _parent._children.Remove(this);
            }
            LayoutManager.Remove(this);
            SpriteController.Destroy();
            // Disposed fires last, after the sprite has left its parent, the layout manager and
            // its controller.
            Disposed.RaiseEvent(this, EventArgs.Empty);
        }
    }
}
