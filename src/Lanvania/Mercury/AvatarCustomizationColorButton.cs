/*
 * Shows an item's sprite and colour on a child swatch and, when clicked, passes that colour to a
 * colour picker.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Lanvania.Mercury
{
	public class AvatarCustomizationColorButton : AvatarCustomizationButton
    {
		private uColorPicker _picker;
        private Image _graphic;

		public override void InjectPicker(AvatarCustomizationPicker picker)
        {
            // The picker must be a uColorPicker; any other type leaves _picker null.
            _picker = picker as uColorPicker;
        }

        public override void Initialize(ItemData data)
        {
            base.Initialize(data);
            // Needs a child named "Color" with an Image.
            _graphic = transform.Find("Color").GetComponent<Image>();
            _graphic.sprite = data.Sprite;
			// Reads _data, so base.Initialize must run first.
			_graphic.color = _data.Color;
        }

        public override void OnClick()
        {
			_picker.Select(_data.Color);
        }

        protected override void UpdateButton()
        {
            //Empty
        }
    }
}
