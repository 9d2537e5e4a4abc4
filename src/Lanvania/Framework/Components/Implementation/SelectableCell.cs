/*
 * Builds one checkbox cell: four graphics are sized and centred on a background once, at
 * construction, and the methods then switch which checkbox shows, tint it and show at most one
 * feedback mark. The selected flag and the visible checkbox graphic change together in Select and
 * Unselect. A press on the background is raised again as CellPressed with the cell as sender, so a
 * table can tell its cells apart.
 */
using System;
using Lanvania.Common;
using Lanvania.Common.Effects;
using Lanvania.Interface.Sprites;

namespace Lanvania.Framework.Components.Implementation
{
    /// <summary>
    /// A checkbox cell of the selectable table: the checkbox (or, when selected, the selected
    /// checkbox) centred on the cell background, and a correct or incorrect mark over it. A press
    /// on the cell is reported by CellPressed.
    /// </summary>
    public class SelectableCell : IDisposable
    {
        /// <summary>
        /// The tint LightenCheckbox puts on the plain checkbox; Unhighlight clears it.
        /// </summary>
        private static readonly Color Lightened = new Color(255, 255, 255, 128);

        private readonly IRectangleSprite _background;
        private readonly IGraphic _checkbox;
        private readonly IGraphic _checkboxSelected;
        private readonly IGraphic _correctMark;
        private readonly IGraphic _incorrectMark;
        /// <summary>
        /// Mirrors which checkbox graphic is visible. It is false at the start, when only the
        /// selected graphic has been hidden.
        /// </summary>
        private bool _selected;

        public SelectableCell(IRectangleSprite background, IGraphic checkbox, IGraphic checkboxSelected, IGraphic correctMark, IGraphic incorrectMark, double checkboxGraphicSize, double feedbackGraphicSize)
        {
            _background = background;
            _checkbox = checkbox;
            _checkboxSelected = checkboxSelected;
            _correctMark = correctMark;
            _incorrectMark = incorrectMark;
            // Centring reads the background size once: on a 60 by 40 background a 20-unit checkbox
            // sits at (20, 10). A later resize of the background does not move the graphics.
            Place(_checkbox, checkboxGraphicSize);
            Place(_checkboxSelected, checkboxGraphicSize);
            Place(_correctMark, feedbackGraphicSize);
            Place(_incorrectMark, feedbackGraphicSize);
            _checkboxSelected.Visible = false;
            HideFeedback();
            // The null check lets the cell be pressed when nothing has subscribed.
            _background.Pressed += (s, e) => { if (CellPressed != null) CellPressed(this, e); };
            _background.Enable();
        }

        public event EventHandler<PressEventArgs> CellPressed;

        private void Place(IGraphic graphic, double size)
        {
            graphic.ChangeParentTo(_background, false);
            graphic.Resize(size, size);
            graphic.Location = new Point((_background.Width - size) / 2, (_background.Height - size) / 2);
        }

        public void SetCellLocation(Point location)
        {
            _background.Location = location;
        }

        public bool IsSelected()
        {
            return _selected;
        }

        public void Select()
        {
            _selected = true;
            _checkbox.Visible = false;
            _checkboxSelected.Visible = true;
        }

        public void Unselect()
        {
            _selected = false;
            _checkbox.Visible = true;
            _checkboxSelected.Visible = false;
        }

        public void ToggleCheckbox()
        {
            if (_selected) Unselect();
            else Select();
        }

        public void Enable(bool ungray)
        {
            _background.Enable();
            // Clears the tint that Disable(true) put on the selected checkbox; Enable(false)
            // leaves that tint in place.
            if (ungray) _checkboxSelected.SpriteController.SetTint(null);
        }

        /// <summary>With gray, the selected checkbox takes its gray effect's tint.</summary>
        public void Disable(bool gray)
        {
            _background.Disable();
            var effect = _checkboxSelected.GrayEffect as TintEffect;
            // The selected checkbox is greyed only when its gray effect is a TintEffect;
            // otherwise, and with gray false, its tint stays as it was.
            if (gray && effect != null) _checkboxSelected.SpriteController.SetTint(effect.TintColor);
        }

        public void LightenCheckbox()
        {
            _checkbox.SpriteController.SetTint(Lightened);
        }

        public void Highlight()
        {
            _background._Highlight();
        }

        public void Unhighlight()
        {
            _background._Unhighlight();
            // Also drops the LightenCheckbox tint, so lightening lasts only until the next
            // Unhighlight.
            _checkbox.SpriteController.SetTint(null);
        }

        public void ShowCorrectFeedback()
        {
            // Each feedback call hides the other mark first, so the two marks are never shown
            // together.
            _incorrectMark.Visible = false;
            _correctMark.Visible = true;
        }

        public void ShowIncorrectFeedback()
        {
            _correctMark.Visible = false;
            _incorrectMark.Visible = true;
        }

        public void HideFeedback()
        {
            _correctMark.Visible = false;
            _incorrectMark.Visible = false;
        }

        public bool IsCorrectGraphicVisible()
        {
            return _correctMark.Visible;
        }

        public bool IsIncorrectGraphicVisible()
        {
            return _incorrectMark.Visible;
        }

        public void Show()
        {
            _background.Visible = true;
        }

        public void Hide()
        {
            _background.Visible = false;
        }

        public void Dispose()
        {
            // The graphics, all parented to the background, are disposed before it.
            _checkbox.Dispose();
            _checkboxSelected.Dispose();
            _correctMark.Dispose();
            _incorrectMark.Dispose();
            _background.Dispose();
        }
    }
}
