/*
 * Toggle for one pants item that shows its sprite and equips it when switched on.
 */
using UnityEngine;
using UnityEngine.UI;
using Lanvania.Interfaces.Business;

namespace Lanvania.Mercury
{
	public class AvatarCustomizationPantsToggle : AvatarCustomizationToggle
	{
		AvatarPantsPicker _pantsPicker;
		Image _graphic;

		public override void InjectPicker(AvatarCustomizationPicker picker)
		{
			_pantsPicker = picker as AvatarPantsPicker;
		}

		public override void Initialize(ItemData data)
		{
			base.Initialize(data);

			_graphic = transform.Find("Graphic").GetComponent<Image>();
			_graphic.sprite = _data.Sprite;
		}

		public override void OnValueChanged(bool active)
		{
			// Switching off does nothing, so deselecting never changes the equipped pants.
			if(active)
			{
				_pantsPicker.Select(_data.ID);
			}
		}
	}
}
