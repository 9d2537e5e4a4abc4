namespace Lanvania.Activities.PopupWindow
{
    /// <summary>A popup window with a close button; the popup window manager closes it when that is clicked.</summary>
    public class Window : GuiControl
    {
        public Window()
        {
            CloseButton = new Button { Name = "CloseButton" };
        }

        public Button CloseButton { get; private set; }
    }
}
