/*
 * A control that can be enabled, disabled and made to blink. By default, disabling is not
 * permanent and also disables the button.
 */
namespace Lanvania.Mercury
{
    public interface INavMenuControl
    {
        void EnableControl();
        void DisableControl(bool permanent = false, bool disableButton = true);
        void Blink();
        void StopBlink();
    }
}
