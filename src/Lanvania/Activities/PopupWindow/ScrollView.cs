using Lanvania.Common;

namespace Lanvania.Activities.PopupWindow
{
    /// <summary>A scrolling area: its children are laid out in the view rectangle, shown through Rect.</summary>
    public class ScrollView : GuiControl
    {
        public Rect ChildrenContainerViewRect;
    }
}
