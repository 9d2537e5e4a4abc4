using System;

namespace Lanvania.Interface.Events
{
    /// <summary>A popup window text field's change: its new text.</summary>
    public class PopupWindowButtonInputEventArgs : EventArgs
    {
        public string Text { get; set; }
    }
}
