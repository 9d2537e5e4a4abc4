/*
 * Builds a scrollable pane: items are parented to a content rectangle that moves up by the scroll
 * amount, beside a right-hand column with the up button, the slider and the down button. Adding an
 * item recomputes how far the pane can scroll. Every scroll goes through ScrollTo, which clamps
 * the amount and moves the content and the slider together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lanvania.Common;
using Lanvania.Interface.Components;
using Lanvania.Interface.Factory;
using Lanvania.Interface.Sprites;

namespace Lanvania.Framework.Components
{
    /// <summary>
    /// A pane of the given size holding its items in a content area, with up and down buttons at its right edge and a
    /// slider between them showing how far it is scrolled. Each press of a button scrolls by ScrollStep; the items
    /// scroll until the lowest one's bottom reaches the pane's.
    /// </summary>
    public class VerticalScrollPane : IVerticalScrollPane
    {
        public const int ButtonSize = 20;
        public const int ScrollStep = 40;
        private static readonly Color SkinColor = new Color(200, 200, 200);
        private readonly IRectangleSprite _pane;
        private readonly IRectangleSprite _content;
        private readonly IRectangleSprite _slider;
        private readonly List<ISprite> _items = new List<ISprite>();
        private readonly int _height;
        /// <summary>
        /// How far the content may move up. It is recomputed only in UpdateMaxScrollLoc, so call
        /// that again after an item moves or resizes.
        /// </summary>
        private double _maxScroll;

        public VerticalScrollPane(IRectangleFactory rectangleFactory, int width, int height, bool useNoneSkin)
        {
            _height = height;
            _pane = rectangleFactory.Create(new Rect(0, 0, width, height));
            // The content leaves a column ButtonSize wide free on the right for the buttons.
            _content = rectangleFactory.Create(new Rect(0, 0, width - ButtonSize, height), _pane);
            // The none skin only makes the buttons fully transparent; they are still enabled and
            // can still be pressed.
            var buttonColor = useNoneSkin ? new Color(0, 0, 0, 0) : SkinColor;
            var up = rectangleFactory.Create(new Rect(width - ButtonSize, 0, ButtonSize, ButtonSize), _pane);
            var down = rectangleFactory.Create(new Rect(width - ButtonSize, height - ButtonSize, ButtonSize, ButtonSize), _pane);
            _slider = rectangleFactory.Create(new Rect(width - ButtonSize, ButtonSize, ButtonSize, ButtonSize), _pane);
            foreach (var button in new[] { up, down, _slider })
            {
                button.SetColor(buttonColor);
                button.Enable();
            }
            up.Pressed += (sender, e) => ScrollTo(ScrollLocation - ScrollStep);
            down.Pressed += (sender, e) => ScrollTo(ScrollLocation + ScrollStep);
            UpButton = up;
            DownButton = down;
            SliderButton = _slider;
        }

        public ISprite UpButton { get; private set; }
        public ISprite DownButton { get; private set; }
        public ISprite SliderButton { get; private set; }

        /// <summary>How far the items are scrolled, from 0 to the most they scroll.</summary>
        public double ScrollLocation
        {
            // Content moves up through a negative Y, so negating Y gives the scroll amount.
            get { return -_content.Y; }
        }

        public bool Visible
        {
            get { return _pane.Visible; }
            set { _pane.Visible = value; }
        }

        public Point Location
        {
            get { return _pane.Location; }
            set { _pane.Location = value; }
        }

        public Color PaneBackgroundColor
        {
            set { _pane.SetColor(value); }
        }

        public void ChangeParentTo(ISprite parent, bool keepScreenLocation)
        {
            _pane.ChangeParentTo(parent, keepScreenLocation);
        }

        public void AddItem(ISprite item, int x, int y)
        {
            item.ChangeParentTo(_content, false);
            item.Location = new Point(x, y);
            _items.Add(item);
            UpdateMaxScrollLoc();
        }

        public void UpdateMaxScrollLoc()
        {
            // Bottoms are in content coordinates, because items are placed inside the content.
            var bottom = _items.Count == 0 ? 0 : _items.Max(i => i.Y + i.Height);
            _maxScroll = Math.Max(0, bottom - _height);
            // Re-applies the current scroll so that it is clamped to the new maximum.
            ScrollTo(ScrollLocation);
        }

        private void ScrollTo(double location)
        {
            // Example: a height of 200 and a lowest bottom of 500 give a maximum of 300; a request
            // of 340 is clamped to 300, and one of -40 to 0.
            var scroll = Math.Max(0, Math.Min(_maxScroll, location));
            _content.Y = -scroll;
            var track = _height - 3 * ButtonSize;
            // The slider travels over height - 60, from ButtonSize down to where it meets the down
            // button. With height 200, a maximum of 300 and a scroll of 150 it sits at 20 + 140 *
            // 150 / 300 = 90. When there is nothing to scroll it stays at the top.
            _slider.Y = ButtonSize + (_maxScroll > 0 ? track * scroll / _maxScroll : 0);
        }
    }
}
