/*
 * The base sprite: a visible, highlightable, disposable element. It has press events, position,
 * size, screen location, visibility, enabling, layering, a parent and a controller, a Vars store,
 * hit testing and resizing.
 */
using System;
using System.Collections.Generic;
using Lanvania.Common;

namespace Lanvania.Interface.Sprites
{
    public interface ISprite : IVisibleComponent, IHighlightable, IDisposable
    {
        event EventHandler<PressEventArgs> Pressed;
        event EventHandler<PressEventArgs> PressBegan;
        event EventHandler<PressEventArgs> PressMoved;
        event EventHandler<PressEventArgs> PressEnded;

        double X { get; set; }
        double Y { get; set; }
        double Width { get; set; }
        double Height { get; set; }
        /// <summary>
        /// Natural size is read-only, unlike Width and Height.
        /// </summary>
        int NaturalWidth { get; }
        int NaturalHeight { get; }
        double ScreenX { get; }
        double ScreenY { get; }
        Rect ScreenRect { get; }
        bool Visible { get; set; }
        bool IsEnabled { get; }
        int ZIndex { get; set; }
        ISprite ParentSprite { get; }
        ISpriteController SpriteController { get; }
        /// <summary>Values the code using the sprite keeps on it (e.g. its marks).</summary>
        IDictionary<string, object> Vars { get; }

        void Enable();
        void Disable();
        void SetLayer(int layer);
        void ChangeParentTo(ISprite parent, bool keepScreenLocation);
        void HideOrShowChildWithParent(bool show);
        bool HitTest(Point point);
        /// <summary>
        /// Scales by a single factor and, by default, resizes the children too.
        /// </summary>
        void Resize(double scaleFactor, bool resizeChildren = true);
        void Resize(double newWidth, double newHeight);
        /// <summary>
        /// By default this resizes children but does not reposition them.
        /// </summary>
        void Resize(double newWidth, double newHeight, bool maintainAspectRatio, bool resizeChildren = true, bool repositionChildren = false);
    }
}
