/*
 * Carries no data beyond the base EventArgs.
 */
using System;

namespace Lanvania.Interface.Manager
{
    public class PauseScreenClickedEventArgs : EventArgs
    {
    }
}
