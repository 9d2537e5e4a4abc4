namespace Lanvania.Activities.PopupWindow
{
    /// <summary>A labelled box a click ticks or clears.</summary>
    public class CheckBox : GuiControl
    {
        public CheckBox(string label)
        {
            Content.Text = label;
        }

        public bool Checked { get; set; }

        internal void Click()
        {
            if (Enabled) Checked = !Checked;
        }
    }
}
