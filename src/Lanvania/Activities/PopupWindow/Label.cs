/*
 * A popup-window control with no behaviour beyond the base control.
 */
namespace Lanvania.Activities.PopupWindow
{
    public class Label : GuiControl
    {
    }
}
