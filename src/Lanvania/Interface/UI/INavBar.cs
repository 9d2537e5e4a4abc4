/*
 * Contract for the activity's button bar. It raises one event per button, and only LetsGo carries
 * its own event args. Callers can enable, disable, highlight and flash each NavBarButton, hit-test
 * a point against the bar or a single button, and resize the bar. IsShowing is nullable and so has
 * three states, unlike IsVisible.
 */
using System;
using Lanvania.Activities;
using Lanvania.Common;
using Lanvania.Interface.Enum;
using Lanvania.Interface.Event;
using Lanvania.Interface.Media;
using Lanvania.Interface.Sprites;

namespace Lanvania.Interface.UI
{
    /// <summary>
    /// The bar of buttons at the bottom of an activity.
    /// </summary>
    public interface INavBar
    {
        event EventHandler PauseButtonPressed;
        event EventHandler ListenButtonPressed;
        event EventHandler L1ButtonPressed;
        event EventHandler PrinterButtonPressed;
        event EventHandler PlayAgainButtonPressed;
        event EventHandler MoveOnButtonPressed;
        event EventHandler MuseumButtonPressed;
        event EventHandler CheckMarkButtonPressed;
        event EventHandler<LetsGoButtonPressedEventArgs> LetsGoButtonPressed;
        Point Location { get; }
        double Height { get; }
        bool? IsShowing { get; }
        bool IsVisible { get; }
        void Init();
        /// <summary>
        /// Both legacy calls default to the full bar, and LegacyShow also defaults pauseOnly to
        /// false.
        /// </summary>
        void LegacyShow(bool minimized = false, bool pauseOnly = false);
        void LegacyHide(bool minimized = false);
        void Disable();
        /// <summary>
        /// EnableButton treats the button as non-priority by default, and DisableButton updates at
        /// once unless update is false.
        /// </summary>
        void EnableButton(NavBarButton navBarButton, bool isPriorityButton = false);
        void DisableButton(NavBarButton navBarButton, bool update = true);
        bool IsButtonEnabled(NavBarButton navBarButton);
        void Highlight(NavBarButton navBarButton);
        void Unhighlight(NavBarButton navBarButton);
        void StartFlashing(NavBarButton navBarButton);
        void StopFlashing(NavBarButton navBarButton);
        /// <summary>
        /// The custom button takes its media by name from the set and returns a WaitEvent; its
        /// handler receives PressEventArgs.
        /// </summary>
        WaitEvent CreateCustomButton(IMediaSet mediaSet, string buttonMediaName, EventHandler<PressEventArgs> handler);
        void HandlePlayInstruction(AudioSequence audioSequence);
        bool IsIntersectingButton(Point point, NavBarButton button);
        bool IsOverBar(Point point);
        void Resize(double scaleFactor, bool resizeChildren = true);
        void FakeGoToMuseumPress();
        ISprite GetButtonSprite(NavBarButton navBarButton);
    }
}
