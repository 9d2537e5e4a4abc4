/*
 * Builds a bar of button sprites on a shared background graphic, slides or bounces it between
 * hidden, minimized and visible positions, and forwards button presses to public events. The
 * constructor creates the background first, then one sprite per requested button kind, keyed in
 * _buttons. It then hides every standard button and shows Pause. EnableButton and DisableButton
 * change a button's visibility and call Update, which lines up the visible buttons from the left
 * and moves hidden ones offscreen. The nullable _showing holds the bar state (null hidden, true
 * shown, false minimized); ShowHelper and HideHelper change it and pick an animation in
 * MoveNavBar. Most press handlers forward a press only while _showing is true; Pause is always
 * forwarded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lanvania.Activities.Sprites;
using Lanvania.Common;
using Lanvania.Common.Extensions;
using Lanvania.Interface.Enum;
using Lanvania.Interface.Event;
using Lanvania.Interface.Manager;
using Lanvania.Interface.Media;
using Lanvania.Interface.Sprites;
using Lanvania.Interface.Static;
using Lanvania.Interface.UI;
using Zenject;
using Point = Lanvania.Common.Point;

namespace Lanvania.Activities
{
    public class NavBar : IDisposable, INavBar, ISpritesUsed
    {
        /// <summary>
        /// SetUpButtons falls back to this list when it gets null, and the constructor hides each
        /// of these kinds after setup.
        /// </summary>
        public static readonly List<NavBarButton> StandardNavBarButtons = new List<NavBarButton>
        {
            NavBarButton.Pause,
            NavBarButton.Listen,
            NavBarButton.L1,
            NavBarButton.Printer,
            NavBarButton.PlayAgain,
            NavBarButton.MoveOn,
            NavBarButton.LetsGo
        };

        protected const int _zindex = 1900;
        private const int _leftMargin = 14;
        private const int _height = 75;
        /// <summary>
        /// Matches what Resize computes at scale 1: 600 - 75 = 525.
        /// </summary>
        private const int _defaultY = 525;

        /// <summary>
        /// Unscaled width of one button slot; ButtonWidth truncates the scaled value, e.g. scale
        /// 1.5 gives 135.
        /// </summary>
        private const int _buttonWidth = 90;
        private const int _buttonY = 7;

        /// <summary>
        /// MoveNavBar parses these with TimeSpan.Parse: 650 ms for the bounce-in animations
        /// (BounceTo) and 500 ms for the slide-away ones (SlideTo).
        /// </summary>
        protected const string OUT_DURATION = "00:00:00.65";
        protected const string IN_DURATION = "00:00:00.5";

        protected readonly ButtonFactory ButtonFactory;
        protected IMediaSet MediaSetGlobal;
        protected IGraphic NavBarBackground;
        /// <summary>
        /// One sprite per button kind; Dictionary.Add throws on a duplicate key, so a list with a
        /// repeated kind fails during construction.
        /// </summary>
        protected Dictionary<NavBarButton, IButtonSprite> _buttons;

        /// <summary>
        /// null means hidden, true fully shown, false minimized; ShowHelper and HideHelper are the
        /// only methods that change it.
        /// </summary>
        protected bool? _showing;

        /// <summary>
        /// Zenject uses this constructor, and it passes wireUpButtonEvents as true, so the button
        /// handlers and the background press handler are attached.
        /// </summary>
        [Inject]
        public NavBar(GraphicFactory graphicFactory,
            GlobalMediaContainer globalMediaContainer,
            ButtonFactory buttonFactory,
            List<NavBarButton> buttonsToSetUp) : this(graphicFactory, buttonFactory, globalMediaContainer, buttonsToSetUp, true)
        {
        }

        public NavBar(GraphicFactory graphicFactory,
            ButtonFactory buttonFactory,
            GlobalMediaContainer globalMediaContainer,
            List<NavBarButton> buttonsToSetUp = null,
            bool wireUpButtonEvents = true)
        {
            ButtonFactory = buttonFactory;
            MediaSetGlobal = globalMediaContainer.MediaSet;
            _buttons = new Dictionary<NavBarButton, IButtonSprite>();

            // The background must exist before SetUpButtons, because each button is created with
            // it as the last ButtonFactory.Create argument.
            NavBarBackground = graphicFactory.Create(MediaSetGlobal, "NavBar_Background");

            if (wireUpButtonEvents)
            {
                NavBarBackground.Pressed += NavBarBackgroundPressed;
            }

            // Handlers are attached only when wireUpButtonEvents is true; unwired buttons still
            // get sprites and layout.
            SetUpButtons(buttonsToSetUp, wireUpButtonEvents);
            _showing = null;

            NavBarBackground.Y = _defaultY;
            NavBarBackground.ZIndex = _zindex;
            NavBarBackground.Enable();

            // Each call runs Update, so after this loop no button is visible and UpdateVisibility
            // hides the background until Pause is enabled below.
            foreach (var button in StandardNavBarButtons)
            {
                DisableButton(button, true);
            }

            // Does nothing if Pause was not in the set-up list, because EnableButton ignores
            // unknown keys.
            EnableButton(NavBarButton.Pause);

            NavBarBackground.SetLayer(SpriteConstants.UILayer);
        }

        public event EventHandler PauseButtonPressed;
        public event EventHandler ListenButtonPressed;
        public event EventHandler L1ButtonPressed;
        public event EventHandler PrinterButtonPressed;
        public event EventHandler PlayAgainButtonPressed;
        public event EventHandler MoveOnButtonPressed;
        public event EventHandler MuseumButtonPressed;
        public event EventHandler CheckMarkButtonPressed;
        public event EventHandler<LetsGoButtonPressedEventArgs> LetsGoButtonPressed;

        /// <summary>
        /// The values below scale the constants by ScaleFactor and measure x from a right edge at
        /// 800.
        /// </summary>
        protected double LeftMargin => _leftMargin*ScaleFactor;

        protected double ScaledHeight => _height*ScaleFactor;

        protected double Y
        {
            get { return NavBarBackground.Y; }
            set { NavBarBackground.Y = value; }
        }

        protected int ButtonWidth => (int) (_buttonWidth*ScaleFactor);

        protected int ButtonY => (int) (_buttonY*ScaleFactor);

        /// <summary>
        /// Cumulative: Resize multiplies into it rather than replacing it.
        /// </summary>
        protected double ScaleFactor = 1;

        /// <summary>
        /// Leaves one button slot showing: at scale 1, 800 - 90 - 14 = 696.
        /// </summary>
        protected virtual double NavbarHiddenX => 800 - ButtonWidth - LeftMargin;

        protected double NavbarY => Y;

        /// <summary>
        /// Leaves a 30-unit strip at scale 1, i.e. x = 770.
        /// </summary>
        protected double NavbarMinimizedX => 800 - 30*ScaleFactor;

        /// <summary>
        /// Wide enough for every visible button: at scale 1 with three visible, 800 - 14 - 270 =
        /// 516. It is computed when read, so it follows the current visible count.
        /// </summary>
        protected double NavbarVisibleX => 800 - LeftMargin - ButtonWidth*VisibleButtons().Count();

        protected Point NavbarHidden => new Point(NavbarHiddenX, NavbarY);
        protected Point NavbarMinimized => new Point(NavbarMinimizedX, NavbarY);
        protected Point NavbarVisible => new Point(NavbarVisibleX, NavbarY);

        public Point Location => new Point(NavBarBackground.X, NavBarBackground.Y);
        public double Height => NavBarBackground.Height;
        public bool? IsShowing => _showing;
        public bool IsVisible => NavBarBackground.Visible;

        public IRectangleSprite LeftSection { get; private set; }
        public IRectangleSprite RightSection { get; private set; }
        public IGraphic ProgressContainer { get; private set; }

        private enum AnimationType
        {
            Hide,
            Show,
            ShowFromShowing,
            MinimizeInward,
            MinimizeOutward,
            ShowFromMinimized,
            HideFromMinimized
        }

        public void Init()
        {
            // pass. Most initialization work is done in constructor
        }

        /// <summary>
        /// ShowHelper runs first and may mark buttons unpressable; the loop after it then enables
        /// every sprite, including hidden ones, so this loop has the last word on pressability.
        /// </summary>
        public void LegacyShow(bool minimized = false, bool pauseOnly = false)
        {
            ShowHelper(minimized, pauseOnly);
            foreach (var button in _buttons.Values)
            {
                button.Enable();
            }
        }

        /// <summary>
        /// Every sprite, Pause included, is disabled here; HideHelper then re-enables Pause through
        /// EnableButton, so Pause stays pressable after a hide.
        /// </summary>
        public void LegacyHide(bool minimized = false)
        {
            foreach (var button in _buttons.Values)
            {
                button.Disable();
            }
            HideHelper(minimized);
        }

        public void Disable()
        {
            NavBarBackground.Visible = false;
        }

        /// <summary>
        /// Only a minimized bar (_showing false) reacts: null coalesces to true and true stays
        /// true, so neither shows the bar.
        /// </summary>
        protected void NavBarBackgroundPressed(object sender, PressEventArgs e)
        {
            if(!(_showing ?? true))
            {
                LegacyShow();
            }
        }

        /// <summary>
        /// Each sprite gets its three graphic names from the Build* helpers, sits at ButtonY and
        /// has jiggling off.
        /// </summary>
        protected void SetUpButtons(List<NavBarButton> buttonsToSetUp, bool wireUpEvents)
        {
            if (buttonsToSetUp == null)
            {
                buttonsToSetUp = StandardNavBarButtons;
            }
            foreach (var button in buttonsToSetUp)
            {
                var navBarButtonSprite = ButtonFactory.Create(MediaSetGlobal, BuildGraphicName(button),
                    BuildHighlightedGraphicName(button), BuildDepressedGraphicName(button), NavBarBackground);
                navBarButtonSprite.Y = ButtonY;
                navBarButtonSprite.IsJiggable = false;

                if (wireUpEvents)
                {
                    // Kinds without a case here (such as custom kinds) get no press handler.
                    switch (button)
                    {
                        case NavBarButton.Pause:
                            navBarButtonSprite.Pressed += OnPauseButtonPressed;
                            break;
                        case NavBarButton.Listen:
                            navBarButtonSprite.Pressed += OnListenButtonPressed;
                            break;
                        case NavBarButton.L1:
                            navBarButtonSprite.Pressed += OnL1ButtonPressed;
                            break;
                        case NavBarButton.Printer:
                            navBarButtonSprite.Pressed += OnPrinterButtonPressed;
                            break;
                        case NavBarButton.PlayAgain:
                            navBarButtonSprite.Pressed += OnPlayAgainButtonPressed;
                            break;
                        case NavBarButton.MoveOn:
                            navBarButtonSprite.Pressed += OnMoveOnButtonPressed;
                            break;
                        case NavBarButton.LetsGo:
                            navBarButtonSprite.Pressed += OnLetsGoButtonPressed;
                            break;
                    }
                }

                _buttons.Add(button, navBarButtonSprite);
                // update is false so the layout is not recomputed once per button; the constructor
                // runs Update afterwards through its own DisableButton calls.
                DisableButton(button, false);
            }
        }

        private void OnLetsGoButtonPressed(object sender, PressEventArgs e)
        {
            // Equivalent to IsShowing == true: presses while hidden (null) or minimized (false)
            // are dropped.
            if (IsShowing.HasValue && IsShowing == true)
            {
                RaiseLetsGoButtonPressed(sender, new LetsGoButtonPressedEventArgs(e));
            }
        }

        private void OnMoveOnButtonPressed(object sender, PressEventArgs pressEventArgs)
        {
            if (IsShowing.HasValue && IsShowing == true)
            {
                MoveOnButtonPressed.RaiseEvent(sender, pressEventArgs);
            }
        }

        /// <summary>
        /// Unlike the other buttons, Pause is forwarded in every bar state, and with the NavBar
        /// rather than the sprite as sender.
        /// </summary>
        private void OnPauseButtonPressed(object sender, PressEventArgs pressEventArgs)
        {
            PauseButtonPressed.RaiseEvent(this, pressEventArgs);
        }

        /// <summary>
        /// Passes the NavBar as sender, while L1, Printer, PlayAgain and MoveOn pass the pressed
        /// sprite.
        /// </summary>
        private void OnListenButtonPressed(object sender, PressEventArgs pressEventArgs)
        {
            if (IsShowing.HasValue && IsShowing == true)
            {
                ListenButtonPressed.RaiseEvent(this, pressEventArgs);
            }
        }

        private void OnL1ButtonPressed(object sender, PressEventArgs pressEventArgs)
        {
            if (IsShowing.HasValue && IsShowing == true)
            {
                L1ButtonPressed.RaiseEvent(sender, pressEventArgs);
            }
        }

        private void OnPrinterButtonPressed(object sender, PressEventArgs pressEventArgs)
        {
            if (IsShowing.HasValue && IsShowing == true)
            {
                PrinterButtonPressed.RaiseEvent(sender, pressEventArgs);
            }            
        }

        private void OnPlayAgainButtonPressed(object sender, PressEventArgs pressEventArgs)
        {
            if (IsShowing.HasValue && IsShowing == true)
            {
                PlayAgainButtonPressed.RaiseEvent(sender, pressEventArgs);
            }
        }

        protected void RaiseLetsGoButtonPressed(object sender, LetsGoButtonPressedEventArgs e)
        {
            LetsGoButtonPressed.RaiseEvent(sender, e);
        }

        /// <summary>
        /// Pause gives "NavBar_Pause"; the two helpers below append "_Rollover" and "_Depressed" to
        /// it. For an undefined enum value GetName returns null, which concatenates as empty,
        /// giving "NavBar_".
        /// </summary>
        public static string BuildGraphicName(NavBarButton navBarButton)
        {
            return "NavBar_" + Enum.GetName(typeof (NavBarButton), navBarButton);
        }

        public static string BuildHighlightedGraphicName(NavBarButton navBarButton)
        {
            return BuildGraphicName(navBarButton) + "_Rollover";
        }

        public static string BuildDepressedGraphicName(NavBarButton navBarButton)
        {
            return BuildGraphicName(navBarButton) + "_Depressed";
        }

        /// <summary>
        /// The L1 button changes only while all of these hold (TimesThrough at least 1 and below 3,
        /// differing languages with L2 set, some language support); otherwise it keeps its previous
        /// state.
        /// </summary>
        public void HandlePlayInstruction(AudioSequence audioSequence)
        {
            if (Persistent.TimesThrough >= 1 && Persistent.TimesThrough < 3 &&
                Student.L1 != Student.L2 && Student.L2 != Language.none &&
                Student.LanguageSupportOptions != LanguageSupportOptions.None)
            {
                // L1 is offered only when the sequence contains a spoken sentence.
                if (audioSequence.Audios.Any(a => a.AudioType == AudioType.spoken_sentence))
                {
                    EnableButton(NavBarButton.L1);
                }
                else
                {
                    DisableButton(NavBarButton.L1);
                }
            }

            // Listen is offered whenever the sequence has any audio at all.
            if (audioSequence.Audios.Count > 0)
            {
                EnableButton(NavBarButton.Listen);
            }
            else
            {
                DisableButton(NavBarButton.Listen);
            }

            // Runs after the button choices so the show animation targets a width that already
            // counts them.
            LegacyShow();
        }

        private void UpdateVisibility()
        {
            // An empty bar is hidden entirely rather than shown as bare background.
            NavBarBackground.Visible = VisibleButtons().Any();
        }

        /// <summary>
        /// Lays visible buttons out in the order _buttons enumerates them; at scale 1 the third one
        /// (i = 2) lands at x = 14 + 180 = 194, y = 7.
        /// </summary>
        private void Update()
        {
            // layout the buttons
            UpdateVisibility();
            var visibleButtons = VisibleButtons().ToList();
            for (int i = 0; i < visibleButtons.Count; i++)
            {
                visibleButtons[i].Location = new Point(LeftMargin + ButtonWidth*i, ButtonY);
            }

            // make sure ones that are hidden are off the screen
            foreach (var button in _buttons.Values)
            {
                // Hidden buttons are parked at the offscreen x so they cannot be hit where a
                // visible button now sits.
                if (!button.Visible)
                {
                    button.X = SpriteConstants.OffscreenLocation.X;
                }
            }
        }

        private IEnumerable<IButtonSprite> VisibleButtons()
        {
            return _buttons.Values.Where(b => b.Visible);
        }

        /// <summary>
        /// Used when hiding or minimizing so that Pause keeps accepting presses.
        /// </summary>
        IEnumerable<IButtonSprite> VisibleButtonsExceptPause()
        {
            return _buttons.Where(b => b.Key != NavBarButton.Pause).ToDictionary(t => t.Key, t => t.Value).Values.Where(b => b.Visible);
        }

        /// <summary>
        /// Always uses the CustomButton1 key, so a second call throws on Add. There is no rollover
        /// graphic, the pressed graphic name ends in lowercase "_depressed", and Update is not
        /// called, so layout waits for the next Enable or Disable. Returns the sprite's download
        /// wait.
        /// </summary>
        public WaitEvent CreateCustomButton(IMediaSet mediaSet, string buttonMediaName, EventHandler<PressEventArgs> handler)
        {
            NavBarButton button = NavBarButton.CustomButton1;
            IButtonSprite navBarButtonSprite = ButtonFactory.Create(mediaSet, buttonMediaName, null, buttonMediaName + "_depressed", NavBarBackground);
            navBarButtonSprite.Y = ButtonY;
            navBarButtonSprite.Pressed += handler;
            navBarButtonSprite.SetLayer(SpriteConstants.UILayer);
            _buttons.Add(button, navBarButtonSprite);
            return navBarButtonSprite.Download();
        }

        /// <summary>
        /// Unknown kinds are ignored. A button is scaled lazily, once, the first time it is enabled
        /// after a Resize, because sprites are created before any scaling.
        /// </summary>
        public void EnableButton(NavBarButton navBarButton, bool isPriorityButton = false)
        {
            if (_buttons.ContainsKey(navBarButton))
            {
                // if button hasn't been resized, resize it
                if (!(_buttons[navBarButton].IsResized) && ScaleFactor != 1)
                {
                    _buttons[navBarButton].Resize(ScaleFactor);
                }
                _buttons[navBarButton].Visible = true;
                _buttons[navBarButton].Enable();
                Update();
            }
        }

        /// <summary>
        /// Pass update as false to batch several changes and lay out once afterwards.
        /// </summary>
        public void DisableButton(NavBarButton navBarButton, bool update = true)
        {
            if (_buttons.ContainsKey(navBarButton))
            {
                _buttons[navBarButton].Visible = false;
                _buttons[navBarButton].Disable();
                if (update)
                {
                    Update();
                }
            }
        }

        /// <summary>
        /// Reports visibility, not pressability: a button made unpressable by hide or minimize
        /// still returns true.
        /// </summary>
        public bool IsButtonEnabled(NavBarButton navBarButton)
        {
            if (_buttons.ContainsKey(navBarButton))
            {
                return _buttons[navBarButton].Visible;
            }
            return false;
        }

        /// <summary>
        /// This and the three methods below do nothing for buttons that are not visible or not set
        /// up.
        /// </summary>
        public void Highlight(NavBarButton navBarButton)
        {
            if (IsButtonEnabled(navBarButton))
            {
                _buttons[navBarButton].Highlight();
            }
        }

        public void Unhighlight(NavBarButton navBarButton)
        {
            if (IsButtonEnabled(navBarButton))
            {
                _buttons[navBarButton].Unhighlight();
            }
        }

        public void StartFlashing(NavBarButton navBarButton)
        {
            if (IsButtonEnabled(navBarButton))
            {
                _buttons[navBarButton].StartFlashing();
            }
        }

        public void StopFlashing(NavBarButton navBarButton)
        {
            if (IsButtonEnabled(navBarButton))
            {
                _buttons[navBarButton].StopFlashing();
            }
        }

        /// <summary>
        /// The background comes first, then each button; the cast throws InvalidCastException if a
        /// sprite is not a ButtonSprite.
        /// </summary>
        public virtual List<IDownloadable> GetSpritesUsed()
        {
            var spritesUsed = new List<IDownloadable> { NavBarBackground };
            foreach (ButtonSprite button in _buttons.Values)
            {
                spritesUsed.Add(button);
            }
            return spritesUsed;
        }

        /// <summary>
        /// Transitions: hidden goes to shown (Show) or, if minimized is requested, to minimized
        /// (MinimizeOutward). Minimized goes to shown (ShowFromMinimized) only when minimized is
        /// false, otherwise nothing moves. Shown re-bounces to the current visible width
        /// (ShowFromShowing) either way.
        /// </summary>
        private void ShowHelper(bool minimized, bool pauseOnly = false)
        {
            if (!pauseOnly)
            {
                EnableButton(NavBarButton.Listen);
            }
            EnableButton(NavBarButton.Pause);
            if (_showing == null)
            {
                _showing = true;
                if (minimized)
                {
                    _showing = false;
                    MoveNavBar(AnimationType.MinimizeOutward);
                }
                else
                {
                    MoveNavBar(AnimationType.Show);
                }
            }
            else if (_showing == false)
            {
                if (!minimized)
                {
                    _showing = true;
                    MoveNavBar(AnimationType.ShowFromMinimized);
                }
            }
            else
            {
                MoveNavBar(AnimationType.ShowFromShowing);
            }
        }

        /// <summary>
        /// Transitions: shown goes to minimized (MinimizeInward) or hidden (Hide); minimized goes
        /// to hidden (HideFromMinimized) only when minimized is false. Hidden, or minimized with
        /// minimized requested, stays put. Listen is always removed and Pause always kept.
        /// </summary>
        private void HideHelper(bool minimized)
        {
            DisableButton(NavBarButton.Listen, true);
            EnableButton(NavBarButton.Pause);

            if (_showing == true)
            {
                if (minimized)
                {
                    _showing = false;
                    MoveNavBar(AnimationType.MinimizeInward);
                }
                else
                {
                    _showing = null;
                    MoveNavBar(AnimationType.Hide);
                }
            }
            else if (_showing.HasValue && !minimized)
            {
                _showing = null;
                MoveNavBar(AnimationType.HideFromMinimized);
            }
        }

        /// <summary>
        /// Most cases snap the background to the start point before animating so the motion starts
        /// from a known place; ShowFromShowing animates from wherever it is. Targets are computed
        /// now, from the visible buttons at call time.
        /// </summary>
        private void MoveNavBar(AnimationType animationType)
        {
            switch (animationType)
            {
                case AnimationType.MinimizeInward:
                    SetVisibleButtonsPressable(false);
                    NavBarBackground.Location = NavbarVisible;
                    NavBarBackground.SlideTo(NavbarMinimized, (float) TimeSpan.Parse(IN_DURATION).TotalMilliseconds);
                    break;
                case AnimationType.MinimizeOutward:
                    SetVisibleButtonsPressable(false);
                    NavBarBackground.Location = NavbarHidden;
                    NavBarBackground.BounceTo(NavbarMinimized, (float) TimeSpan.Parse(OUT_DURATION).TotalMilliseconds);
                    break;
                case AnimationType.Hide:
                    SetVisibleButtonsPressable(false);
                    NavBarBackground.Location = NavbarVisible;
                    NavBarBackground.SlideTo(NavbarHidden, (float) TimeSpan.Parse(IN_DURATION).TotalMilliseconds);
                    break;
                case AnimationType.Show:
                    SetVisibleButtonsPressable(true);
                    NavBarBackground.Location = NavbarHidden;
                    NavBarBackground.BounceTo(NavbarVisible, (float) TimeSpan.Parse(OUT_DURATION).TotalMilliseconds);
                    break;
                case AnimationType.ShowFromShowing:
                    NavBarBackground.BounceTo(NavbarVisible, (float) TimeSpan.Parse(OUT_DURATION).TotalMilliseconds);
                    break;
                case AnimationType.ShowFromMinimized:
                    SetVisibleButtonsPressable(true);
                    NavBarBackground.Location = NavbarMinimized;
                    NavBarBackground.BounceTo(NavbarVisible, (float) TimeSpan.Parse(OUT_DURATION).TotalMilliseconds);
                    break;
                case AnimationType.HideFromMinimized:
                    SetVisibleButtonsPressable(false);
                    NavBarBackground.Location = NavbarMinimized;
                    NavBarBackground.SlideTo(NavbarHidden, (float) TimeSpan.Parse(IN_DURATION).TotalMilliseconds);
                    break;
            }
        }

        /// <summary>
        /// Showing makes every visible button pressable; hiding or minimizing makes all visible
        /// buttons except Pause unpressable.
        /// </summary>
        private void SetVisibleButtonsPressable(bool enabled)
        {
            if (enabled)
            {
                foreach (var button in VisibleButtons())
                {
                    button.Enable();
                }
            }
            else
            {
                foreach (var button in VisibleButtonsExceptPause())
                {
                    button.Disable();
                }
            }
        } 

        /// <summary>
        /// Clears the event fields, unhooks and disposes the background, then unhooks and disposes
        /// each button. NavBarBackground is null afterwards, so members that use it throw
        /// NullReferenceException after disposal.
        /// </summary>
        public virtual void Dispose()
        {
            PauseButtonPressed = ListenButtonPressed = L1ButtonPressed = PrinterButtonPressed = PlayAgainButtonPressed = MoveOnButtonPressed = null;
            LetsGoButtonPressed = null;

            if (NavBarBackground != null)
            {
                NavBarBackground.Pressed -= NavBarBackgroundPressed;
                NavBarBackground.Dispose();
                NavBarBackground = null;
            }
            foreach (var button in _buttons)
            {
                switch (button.Key)
                {
                    case NavBarButton.Pause:
                        button.Value.Pressed -= OnPauseButtonPressed;
                        break;
                    case NavBarButton.Listen:
                        button.Value.Pressed -= OnListenButtonPressed;
                        break;
                    case NavBarButton.L1:
                        button.Value.Pressed -= OnL1ButtonPressed;
                        break;
                    case NavBarButton.Printer:
                        button.Value.Pressed -= OnPrinterButtonPressed;
                        break;
                    case NavBarButton.PlayAgain:
                        button.Value.Pressed -= OnPlayAgainButtonPressed;
                        break;
                    case NavBarButton.MoveOn:
                        button.Value.Pressed -= OnMoveOnButtonPressed;
                        break;
                    case NavBarButton.LetsGo:
                        button.Value.Pressed -= OnLetsGoButtonPressed;
                        break;
                }
                // Disposed after its handler is removed; kinds without a case here are still
                // disposed.
                button.Value.Dispose();
            }
            _buttons.Clear();
            MediaSetGlobal = null;
        }

        public bool IsIntersectingButton(Point point, NavBarButton button)
        {
            // The ContainsKey check short-circuits, so a kind that was never set up gives false
            // instead of throwing.
            return _buttons.ContainsKey(button) && _buttons[button].HitTest(point);
        }

        public bool IsOverBar(Point point)
        {
            return NavBarBackground.HitTest(point);
        }

        /// <summary>
        /// The scale accumulates: Resize(2) then Resize(1.5) leaves ScaleFactor at 3. The
        /// background gets only this call's factor. Buttons already scaled once are skipped by
        /// EnableButton's IsResized check.
        /// </summary>
        public virtual void Resize(double scaleFactor, bool resizeChildren = true)
        {
            ScaleFactor = ScaleFactor*scaleFactor;
            NavBarBackground.Resize(scaleFactor, resizeChildren);
            Update();
            // Anchors the bar to the bottom at 600: scale 0.8 gives 600 - 60 = 540.
            Y = 600 - ScaledHeight;
        }

        /// <summary>
        /// Raises LetsGoButtonPressed directly, skipping the bar-state check in
        /// OnLetsGoButtonPressed, with the NavBar as sender and a new PressEventArgs.
        /// </summary>
        public void FakeGoToMuseumPress()
        {
            LetsGoButtonPressed.RaiseEvent(this, new LetsGoButtonPressedEventArgs(new PressEventArgs()));
        }

        /// <summary>
        /// The indexer throws KeyNotFoundException for a kind that was not set up, unlike the
        /// lookups above that check ContainsKey.
        /// </summary>
        public ISprite GetButtonSprite(NavBarButton navBarButton)
        {
            return _buttons[navBarButton];
        }
    }
}
