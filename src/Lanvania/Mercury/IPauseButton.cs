/*
 * Raises an argument-free PauseButtonPressed event.
 */
using System;

namespace Lanvania.Mercury
{
    public interface IPauseButton
    {
        event Action PauseButtonPressed;
    }
}
