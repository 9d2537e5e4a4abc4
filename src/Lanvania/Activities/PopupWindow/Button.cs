/*
 * A popup-window button that raises Pressed with its content text when clicked while enabled.
 * Clicks reach it through the popup window manager.
 */
using System;
using Lanvania.Common.Extensions;
using Lanvania.Interface.Events;

namespace Lanvania.Activities.PopupWindow
{
    public class Button : GuiControl
    {
        public event EventHandler<PopupWindowButtonClickEventArgs> Pressed;

        internal void Click()
        {
            if (Enabled) Pressed.RaiseEvent(this, new PopupWindowButtonClickEventArgs { Text = Content.Text });
        }
    }
}
