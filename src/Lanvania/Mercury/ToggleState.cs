/*
 * Two toggle states, A valued 0 and B 1, carried by TwoStateToggleEventArgs.
 */
namespace Lanvania.Mercury
{
    public enum ToggleState
    {
        A,
        B
    }
}
