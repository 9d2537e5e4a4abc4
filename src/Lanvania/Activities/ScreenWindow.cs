/*
 * Builds a rectangle sprite on the UI layer with the given colour, z-order and controller name,
 * and starts it hidden. Subclasses show or hide it. Showing makes it visible and enabled, hiding
 * does both in reverse, and IsShowing reads the sprite's own visibility.
 */
using Lanvania.Common;
using Lanvania.Interface.Factory;
using Lanvania.Interface.Sprites;

namespace Lanvania.Activities
{
    /// <summary>
    /// A user interface screen: a named rectangle over the activity, hidden until shown.
    /// </summary>
    public abstract class ScreenWindow
    {
        protected readonly IRectangleSprite Window;

        protected ScreenWindow(IRectangleFactory rectangleFactory, string name, Rect rect, Color color, int zIndex)
        {
            Window = rectangleFactory.Create(rect);
            Window.SetColor(color);
            Window.ZIndex = zIndex;
            Window.SpriteController.Name = name;
            Window.SetLayer(SpriteConstants.UILayer);
            Window.Visible = false;
        }

        public bool IsShowing
        {
            get { return Window.Visible; }
        }

        public virtual void Show()
        {
            Window.Visible = true;
            // Visibility and the enabled flag always change together, so a hidden window is also a
            // disabled one.
            Window.Enable();
        }

        public virtual void Hide()
        {
            Window.Visible = false;
            Window.Disable();
        }
    }
}
