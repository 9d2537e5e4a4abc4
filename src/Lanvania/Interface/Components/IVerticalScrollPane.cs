using Lanvania.Common;
using Lanvania.Interface.Sprites;

namespace Lanvania.Interface.Components
{
    /// <summary>
    /// A pane whose items scroll up and down with its buttons.
    /// </summary>
    public interface IVerticalScrollPane
    {
        bool Visible { get; set; }
        Point Location { get; set; }
        Color PaneBackgroundColor { set; }
        ISprite UpButton { get; }
        ISprite DownButton { get; }
        ISprite SliderButton { get; }
        void ChangeParentTo(ISprite parent, bool keepScreenLocation);
        void AddItem(ISprite item, int x, int y);
        /// <summary>Recomputes how far the items scroll, after they have changed size.</summary>
        void UpdateMaxScrollLoc();
    }
}
