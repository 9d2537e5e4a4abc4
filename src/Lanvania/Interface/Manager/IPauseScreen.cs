using System;

namespace Lanvania.Interface.Manager
{
    /// <summary>
    /// The screen the nav bar's pause button opens, pausing the game until Continue.
    /// </summary>
    public interface IPauseScreen
    {
        event EventHandler<PauseScreenClickedEventArgs> ContinuePressed;
        event EventHandler<PauseScreenClickedEventArgs> ExitPressed;
    }
}
