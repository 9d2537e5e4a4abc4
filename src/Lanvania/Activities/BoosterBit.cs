/*
 * A collectible reward token, drawn as a graphic and a value label inside a rectangle sprite. The
 * rectangle starts hidden; Appear shows it and raises Appeared, and EnableCollection enables it so
 * that a press collects it. Collecting happens only once: it hides the token and reports its
 * collection colour and value. The graphic is swapped for another when the collection colour
 * changes, and Flash makes it flash for a fixed time through an activity timer. Dispose releases
 * the timer, the press handler and the rectangle.
 */
using System;
using Lanvania.Common;
using Lanvania.Common.Extensions;
using Lanvania.Interface.Enum;
using Lanvania.Interface.Factory;
using Lanvania.Interface.Framework;
using Lanvania.Interface.Manager;
using Lanvania.Interface.Sprites;
using Lanvania.Mercury;

namespace Lanvania.Activities
{
    /// <summary>
    /// A reward token: its graphic and value label in a rectangle, hidden until it appears. Once collection is
    /// enabled, pressing it collects it; flashing lasts FlashSeconds of activity time.
    /// </summary>
    public class BoosterBit : IBoosterBit
    {
        public const float FlashSeconds = 2;
        private readonly IRectangleSprite _rectangle;
        private readonly IText _valueText;
        private readonly IInputManager _inputManager;
        private readonly IActivityTimerFactory _activityTimerFactory;
        private readonly ILogger _logger;
        private IGraphic _graphic;
        private ITimer _flashTimer;
        /// <summary>
        /// Set by the first Collect, so later presses or calls neither log nor raise Collected
        /// again.
        /// </summary>
        private bool _collected;

        public BoosterBit(IGraphic graphic, IRectangleSprite rectangle, IInputManager inputManager, BoosterBitColor color, ITextFactory textFactory,
                          IActivityTimerFactory activityTimerFactory, ILogger logger)
        {
            _rectangle = rectangle;
            _inputManager = inputManager;
            _activityTimerFactory = activityTimerFactory;
            _logger = logger;
            // Both colours start the same. Only SetCollectionColor changes CollectionColor, while
            // Color keeps the colour given here.
            Color = CollectionColor = color;
            _rectangle.Visible = false;
            // The handler is removed again in Dispose.
            _rectangle.Pressed += OnPressed;
            SetGraphic(graphic);
            // The label is a child of the rectangle and stays empty until ChangeValue sets its
            // text.
            _valueText = textFactory.Create(string.Empty, _rectangle);
        }

        public event EventHandler Appeared;
        public event EventHandler<BoosterBitCollectedEventArgs> Collected;

        public BoosterBitColor Color { get; private set; }
        public BoosterBitColor CollectionColor { get; private set; }
        public int Value { get; private set; }

        public ISprite Sprite
        {
            get { return _rectangle; }
        }

        private void SetGraphic(IGraphic graphic)
        {
            // The old graphic is disposed before it is replaced, so a swapped-out graphic does not
            // stay under the rectangle; on the first call from the constructor there is none yet.
            if (_graphic != null) _graphic.Dispose();
            _graphic = graphic;
            _graphic.ChangeParentTo(_rectangle, false);
        }

        public void SetCollectionColor(BoosterBitColor color, IGraphic graphic)
        {
            CollectionColor = color;
            SetGraphic(graphic);
        }

        public void ChangeValue(int newValue)
        {
            Value = newValue;
            _valueText.SetText(newValue.ToString());
        }

        /// <summary>Sizes the rectangle to its graphic and centres the value label on it.</summary>
        public void PrepForDisplay()
        {
            _rectangle.Width = _graphic.Width;
            _rectangle.Height = _graphic.Height;
            // Example: a 100x60 graphic with a 20x10 label puts the label at (40, 25).
            _valueText.Location = new Point((_graphic.Width - _valueText.Width) / 2, (_graphic.Height - _valueText.Height) / 2);
        }

        public void Appear()
        {
            _rectangle.Visible = true;
            Appeared.RaiseEvent(this, EventArgs.Empty);
        }

        public void EnableCollection()
        {
            _rectangle.Enable();
        }

        public void Flash()
        {
            _graphic.StartFlashing();
            // A second Flash before the first timer fires disposes that timer and starts a new one
            // counted from this call.
            if (_flashTimer != null) _flashTimer.Dispose();
            _flashTimer = _activityTimerFactory.Create(() => _graphic.StopFlashing(), FlashSeconds, false);
        }

        private void OnPressed(object sender, PressEventArgs e)
        {
            Collect();
        }

        /// <summary>Hides it and reports its colour and value, once.</summary>
        public void Collect()
        {
            if (_collected) return;
            _collected = true;
            // The rectangle is disabled and hidden before Collected is raised, so handlers already
            // see it gone.
            _rectangle.Disable();
            _rectangle.Visible = false;
            _logger.Debug("Booster bit collected: " + CollectionColor + " " + Value + " at " + _inputManager.PointerLocation);
            Collected.RaiseEvent(this, new BoosterBitCollectedEventArgs { Color = CollectionColor, Value = Value });
        }

        public void Dispose()
        {
            if (_flashTimer != null) _flashTimer.Dispose();
            _rectangle.Pressed -= OnPressed;
            _rectangle.Dispose();
        }
    }
}
