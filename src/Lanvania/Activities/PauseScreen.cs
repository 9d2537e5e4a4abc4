/*
 * Builds a hidden, translucent full-screen mask with four buttons stacked down its middle and
 * shows it while the game is paused. The nav bar's pause button pauses everything and then shows
 * the mask. Continue hides the mask, resumes and raises ContinuePressed. Exit only raises
 * ExitPressed and leaves the game paused and the mask shown. The troubleshooting and privacy
 * buttons open their own windows without closing it.
 */
using System;
using Lanvania.Common;
using Lanvania.Common.Extensions;
using Lanvania.Interface.Factory;
using Lanvania.Interface.Manager;
using Lanvania.Interface.Sprites;
using Lanvania.Interface.UI;

namespace Lanvania.Activities
{
    /// <summary>
    /// Opened by the nav bar's pause button: the game pauses under an 800x600 mask holding the Continue, Exit,
    /// Troubleshooting and Privacy buttons. Continue closes it and resumes; the other two open their screens over it.
    /// </summary>
    public class PauseScreen : IPauseScreen, IDisposable
    {
        private readonly INavBar _navBar;
        private readonly PauseManager _pauseManager;
        private readonly TroubleshootingScreen _troubleshootingScreen;
        private readonly PrivacyScreen _privacyScreen;
        private readonly IRectangleSprite _mask;

        public PauseScreen(INavBar navBar, PauseManager pauseManager, IRectangleFactory rectangleFactory, IButtonFactory buttonFactory,
                           GlobalMediaContainer globalMediaContainer, TroubleshootingScreen troubleshootingScreen, PrivacyScreen privacyScreen)
        {
            _navBar = navBar;
            _pauseManager = pauseManager;
            _troubleshootingScreen = troubleshootingScreen;
            _privacyScreen = privacyScreen;
            // Sized to the whole 800 by 600 screen area.
            _mask = rectangleFactory.Create(new Rect(0, 0, 800, 600));
            _mask.SetColor(new Color(0, 0, 0, 128));
            _mask.ZIndex = 1901;
            _mask.Enable();
            _mask.SpriteController.Name = "PauseScreen";
            _mask.SetLayer(SpriteConstants.UILayer);
            // Buttons sit at x 350, 60 pixels apart at y 300, 360, 420 and 480, and are created
            // with the mask as their parent.
            Button(buttonFactory, globalMediaContainer, "PauseScreen_continue", 300, OnContinue);
            Button(buttonFactory, globalMediaContainer, "PauseScreen_exit_icon", 360, (s, e) => ExitPressed.RaiseEvent(this, new PauseScreenClickedEventArgs()));
            Button(buttonFactory, globalMediaContainer, "PauseScreen_troubleshooting", 420, (s, e) => _troubleshootingScreen.ShowWindow());
            Button(buttonFactory, globalMediaContainer, "PauseScreen_privacy", 480, (s, e) => _privacyScreen.ShowWindow());
            // Hidden only after the buttons are added, so the screen starts closed.
            _mask.Visible = false;
            _navBar.PauseButtonPressed += OnPauseButtonPressed;
        }

        public event EventHandler<PauseScreenClickedEventArgs> ContinuePressed;
        public event EventHandler<PauseScreenClickedEventArgs> ExitPressed;

        private void Button(IButtonFactory buttonFactory, GlobalMediaContainer media, string name, int y, EventHandler<PressEventArgs> pressed)
        {
            var button = buttonFactory.Create(media.MediaSet, name, null, null, _mask);
            button.Location = new Point(350, y);
            button.Pressed += pressed;
        }

        private void OnPauseButtonPressed(object sender, EventArgs e)
        {
            // Pauses first, so the mask appears over a game that has already stopped.
            _pauseManager.Pause();
            _mask.Visible = true;
        }

        private void OnContinue(object sender, PressEventArgs e)
        {
            // Reverses the opening order: hide, resume, then tell listeners.
            _mask.Visible = false;
            _pauseManager.Resume();
            ContinuePressed.RaiseEvent(this, new PauseScreenClickedEventArgs());
        }

        public void Dispose()
        {
            // Unsubscribes so that a disposed screen no longer reacts to the nav bar.
            _navBar.PauseButtonPressed -= OnPauseButtonPressed;
            _mask.Dispose();
        }
    }
}
