using System;
using Lanvania.Common.Extensions;
using Lanvania.Interface.Events;

namespace Lanvania.Activities.PopupWindow
{
    /// <summary>A field of text; the player's typing goes to the field clicked last.</summary>
    public class TextField : GuiControl
    {
        public event EventHandler<PopupWindowButtonInputEventArgs> Changed;

        public string Text { get; set; }

        /// <summary>The player's typing: characters added, a backspace removing the last.</summary>
        internal void Type(string typed)
        {
            if (!Enabled || typed.Length == 0) return;
            foreach (var c in typed)
            {
                Text = c == '\b' ? (Text.Length > 0 ? Text.Substring(0, Text.Length - 1) : Text) : Text + c;
            }
            Changed.RaiseEvent(this, new PopupWindowButtonInputEventArgs { Text = Text });
        }
    }
}
