/*
 * A UI element that callers can switch on and off.
 */
namespace Lanvania.Mercury
{
    public interface IActivatableUIElement
    {
        void Activate();

        void Deactivate();
    }
}
