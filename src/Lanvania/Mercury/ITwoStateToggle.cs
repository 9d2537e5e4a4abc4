/*
 * Reports state changes through an event and gives its default ToggleState.
 */
using System;

namespace Lanvania.Mercury
{
    public interface ITwoStateToggle
    {
        event EventHandler<TwoStateToggleEventArgs> OnToggleStateChanged;
        ToggleState GetDefaultState();
    }
}
