/*
 * Raises argument-free events for a correct password, an incorrect password, and closing.
 */
using System;

namespace Lanvania.Mercury
{
    public interface IAdminPasswordMenu
    {
        event Action AdminPasswordCorrect;
        event Action AdminPasswordIncorrect;
        event Action AdminPasswordMenuCloseTriggered;
    }
}
