using System;

namespace Lanvania.Interface.Events
{
    /// <summary>A popup window button's click: the button's text.</summary>
    public class PopupWindowButtonClickEventArgs : EventArgs
    {
        public string Text { get; set; }
    }
}
