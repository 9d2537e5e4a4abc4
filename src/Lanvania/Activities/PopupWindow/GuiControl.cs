using System.Collections.Generic;
using Lanvania.Common;

namespace Lanvania.Activities.PopupWindow
{
    /// <summary>
    /// A control of a popup window, placed by its rectangle within its parent; the popup window manager draws it
    /// and hands it the player's clicks and typing.
    /// </summary>
    public abstract class GuiControl
    {
        protected GuiControl()
        {
            Content = new GuiContent();
            Children = new List<GuiControl>();
            Enabled = true;
        }

        public string Name { get; set; }
        public Rect Rect { get; set; }
        public GuiContent Content { get; set; }
        public bool Enabled { get; set; }
        public List<GuiControl> Children { get; private set; }
    }
}
