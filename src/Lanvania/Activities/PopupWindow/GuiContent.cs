/*
 * The text and tooltip carried by a popup-window control.
 */
namespace Lanvania.Activities.PopupWindow
{
    public class GuiContent
    {
        public string Text { get; set; }
        public string Tooltip { get; set; }
    }
}
