/*
 * Draws a sprite as a solid rectangle through a controller. Width, height and colour are stored
 * here, and each change is pushed to the controller as integer sizes or as a colour. The rectangle
 * starts 1×1, disabled and fully transparent. Highlighting saves the current fill, swaps in the
 * tint colour of the highlight effect, and restores the saved fill afterwards; flashing is handed
 * to the flash manager. Opacity is applied by rewriting the alpha channel of the current colour.
 */
using Lanvania.Common;
using Lanvania.Common.Effects;
using Lanvania.Interface.Factory;
using Lanvania.Interface.Manager;
using Lanvania.Interface.Sprites;
using Uniject.ActivityFramework;

namespace Lanvania.Activities.Sprites {
	public class RectangleSprite : Sprite, IRectangleSprite {
	    private IRectangleController _rectangleController;
	    private double _width;
	    private double _height;

		private readonly FlashManager _flashManager;

		/// <summary>
		/// Each instance builds its own coral tint, which is also used whenever a non-tint effect
		/// is assigned.
		/// </summary>
		private readonly IEffect _defaultHighlightEffect = new TintEffect {TintColor = Colors.Coral};

		private IEffect _highlightEffect;

		/// <summary>
		/// Fill saved by _Highlight and put back by _Unhighlight.
		/// </summary>
		private Color UnhighlightColor { set; get; }

		public RectangleSprite(ISprite parent, IRectangleController rectangleController, 
			ILayoutManager layoutManager, FlashManager flashManager, TweenFactory tweenFactory,
            StateManager stateManager)
			: this(typeof(RectangleSprite).Name, parent, rectangleController, layoutManager, tweenFactory, stateManager) {
			// The internal constructor leaves _flashManager unset; AddToFlashManager and
			// RemoveFromFlashManager depend on it being assigned here.
			_flashManager = flashManager;
		}

		internal RectangleSprite(string mediaName, ISprite parent, IRectangleController rectangleController, 
			ILayoutManager layoutManager, TweenFactory tweenFactory, StateManager stateManager)
			: base(mediaName, parent, rectangleController, layoutManager, tweenFactory,stateManager) {
			_rectangleController = rectangleController;
			// The controller starts at 1×1 while _width and _height stay 0 until they are set.
			_rectangleController.Initialize(1, 1);
			Disable();
			// Transparent black: alpha 0.
			SetColor(new Color(0,0,0,0));
			// Goes through the setter, so the type check applies from the start.
			HighlightEffect = _defaultHighlightEffect;
		}

		#region IHighlightable Members

		bool IHighlightable.IsHighlighted { get; set; }

		bool IHighlightable.IsFlashing { get; set; }

		void IHighlightable._Highlight() {
			UnhighlightColor = GetColor();
			// The cast holds because the setter only ever stores an effect whose exact type is
			// TintEffect.
			SetColor(((TintEffect)HighlightEffect).TintColor);

			Logger.Debug("Highlight Graphic '" + MediaName + "'");
		}

		void IHighlightable._Unhighlight() {
			SetColor(UnhighlightColor);

			Logger.Debug("Unhighlight Graphic '" + MediaName + "'");
		}

		void IHighlightable.AddToFlashManager() {
			_flashManager.StartFlashing(this);
		}

		void IHighlightable.RemoveFromFlashManager() {
			_flashManager.StopFlashing(this);
		}

		#endregion

		#region ISprite Members

		public override SpriteType SpriteType {
			get { return SpriteType.Rectangle; }
		}

		public override int NaturalWidth
		{
			// Rounds, while the setters truncate: a width of 10.6 reaches the controller as 10 but
			// reports NaturalWidth 11.
			get { return System.Convert.ToInt32(Width); }
		}

		public override int NaturalHeight
		{
			get { return System.Convert.ToInt32(Height); }
		}

		public override double Width {
			get { return _width; }
			set {
				_width = value;
				// The other dimension comes from the stored field, so changing width keeps the
				// current height; (int) truncates, so 10.9 becomes 10.
				_rectangleController.Resize((int)value, (int)Height);
			}
		}

		public override double Height {
			get { return _height; }
			set {
				_height = value;
				_rectangleController.Resize((int)Width, (int)value);
			}
		}

		public override void Resize(double newWidth, double newHeight) {
			base.Resize(newWidth, newHeight);
			// After the base resize, the requested size is stored and pushed to the controller, so
			// those values are the final size whatever the base applied.
			Width = newWidth;
			Height = newHeight;
		}

		public override void Resize(double newWidth, double newHeight, bool maintainAspectRatio, bool resizeChildren = true, bool repositionChildren = false) {
			base.Resize(newWidth, newHeight, maintainAspectRatio, resizeChildren, repositionChildren);
			Width = newWidth;
			Height = newHeight;
		}

		#endregion

		#region IVisibleComponent Members

		public override double Opacity {
			set {
				base.Opacity = value;
				// Alpha is opacity × 255 truncated, so 0.5 gives 127 while R, G and B are kept.
				var colorWithNewOpacity = new Color(_color.R, _color.G, _color.B, (int)(value * 255));
				SetColor(colorWithNewOpacity);
			}
		}

		public override void SetColor(Color color) {
			base.SetColor(color);
			// The base records the colour first, which GetColor later returns when a highlight
			// saves the fill.
			_rectangleController.SetColor(color);
		}

		#endregion

		#region IRectangle Members

		public IEffect HighlightEffect {
			get { return _highlightEffect; }
			set {
				// Compares exact types, so a subclass of TintEffect is replaced by the default; a
				// null value throws from GetType.
				if (value.GetType() == typeof (TintEffect)) {
					_highlightEffect = value;
				}
				else {
					_highlightEffect = _defaultHighlightEffect;
					Logger.Debug(
						"TintEffect is the only effect currently implemented on a rectangle (Using default). Either use a TintEffect for Highlighting or implement functionality for other effects");
				}
			}
		}

		#endregion

		#region IHighlightable Members

		public bool IsHighlighted {
			// Public read-only views onto the explicit IHighlightable properties, whose setters
			// can only be reached through the interface.
			get { return ((IHighlightable)this).IsHighlighted; }
		}

		public bool IsFlashing {
			get { return ((IHighlightable)this).IsFlashing; }
		}

		#endregion
	}
}
