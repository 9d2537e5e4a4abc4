/*
 * Runs one hair item in the avatar shop. A click buys it when Purchasable, or equips it when
 * already owned, through the injected AvatarHairPicker. Any hair change on _avatarData and any
 * purchase record found after download lead back to UpdateButton, which picks one of eight looks
 * from _levelLocked, _boosterBitsLocked and _soldOut.
 */
using UnityEngine;
using UnityEngine.UI;
using Uniject.Impl;
using Lanvania.Interfaces.Business;
using Lanvania.Interfaces.Common;

namespace Lanvania.Mercury
{
	public class AvatarCustomizationHairButton : AvatarCustomizationButton
	{
		AvatarHairPicker    _hairPicker; 
		Image               _graphic;
		Text                _label;
		Image               _lockOverlay;

		public override void InjectPicker(AvatarCustomizationPicker picker)
		{
			// Any picker that is not an AvatarHairPicker leaves this null, so a later click fails
			// at Select.
			_hairPicker = picker as AvatarHairPicker;
		}

		public override void Initialize(ItemData data)
		{
			base.Initialize(data);
			// Redraws on every hair change, not only changes to this item.
			_avatarData.HairSet += HairSet;

			// Child names must match the prefab exactly, or GetComponent is called on null and
			// throws.
			_label = transform.Find("Label").GetComponent<Text>();
			_lockOverlay = transform.Find("LockOverlay").GetComponent<Image>();
			_graphic = transform.Find("Graphic").GetComponent<Image>();

			_graphic.sprite = _data.Sprite;
				
			// A zero price makes the item owned without any purchase record.
			if(_data.Price == 0)
			{
				_soldOut = true;
			}

			UpdateButton();
		}

		void HairSet(object sender, IDEventArgs e)
		{
			UpdateButton();
		}

		public override void OnClick()
		{
			if(Purchasable)
			{
				// Bits are deducted before the picker selects the item and the purchase is
				// recorded under the key "Hair".
				_studentData.RemoveBoosterBits(_price);
				_hairPicker.Select(_data.ID);
				_purchaseManager.ItemPurchased(AvatarCustomizationItemType.Hair.ToString(), _data.ID);
				_soldOut = true;
			}
			else if(SoldOut) 
			{
				_hairPicker.Select(_data.ID);
			}
			UpdateButton();
		}

		protected override void OnDataDownloaded()
		{		
			// The lookup key is the enum name "Hair" plus the item ID. A match only ever turns
			// _soldOut on.
			if(_purchaseManager.CheckIfPurchased(AvatarCustomizationItemType.Hair.ToString(), _data.ID))
			{
				_soldOut = true;
				UpdateButton();
			}
		}

		protected override void UpdateButton()
		{
			// Guards against widgets that Initialize has not assigned yet or that Unity has
			// destroyed.
			if (_lockOverlay == null || _graphic == null || _label == null || _lockOverlay.gameObject == null || _graphic.gameObject == null || _label.gameObject == null)
			{
				return;
			}

			// Example: if the item is not level-locked or owned and _boosterBitsLocked is true
			// with _price 50, the row L: 0, B: 1, S: 0 shows "50" in InsufficientBitsTextColor.
			// Owned items always read EQUIP, whatever the lock flags.
			if(_levelLocked && _boosterBitsLocked && _soldOut) 											// L: 1, B: 1, S: 1
			{
				_graphic.color = _colors.DefaultSpriteTint.ToUnityColor();
				_lockOverlay.enabled = true;
				_label.text = "EQUIP";
				_label.color = _colors.LevelLockedBitsTextColor.ToUnityColor();
			}
			else if(_levelLocked && _boosterBitsLocked && !_soldOut)									// L: 1, B: 1, S: 0
			{
				_graphic.color = _colors.SilhouetteSpriteTint.ToUnityColor();
				_lockOverlay.enabled = true;
				_label.text = "Level " + _levelReq;
				_label.color = _colors.LevelLockedBitsTextColor.ToUnityColor();
			}
			else if(_levelLocked && !_boosterBitsLocked && _soldOut)									// L: 1, B: 0, S: 1
			{
				_graphic.color = _colors.DefaultSpriteTint.ToUnityColor();
				_lockOverlay.enabled = true;
				_label.text = "EQUIP";
				_label.color = _colors.LevelLockedBitsTextColor.ToUnityColor();
			}
			else if(_levelLocked && !_boosterBitsLocked && !_soldOut)									// L: 1, B: 0, S: 0
			{
				_graphic.color = _colors.SilhouetteSpriteTint.ToUnityColor();
				_lockOverlay.enabled = true;
				_label.text = "Level " + _levelReq;
				_label.color = _colors.LevelLockedBitsTextColor.ToUnityColor();
			}
			else if(!_levelLocked && _boosterBitsLocked && _soldOut)									// L: 0, B: 1, S: 1
			{
				_graphic.color = _colors.DefaultSpriteTint.ToUnityColor();
				_lockOverlay.enabled = false;
				_label.text = "EQUIP";
				_label.color = _colors.LevelLockedBitsTextColor.ToUnityColor();
			}
			else if(!_levelLocked && _boosterBitsLocked && !_soldOut)									// L: 0, B: 1, S: 0
			{
				_graphic.color = _colors.DefaultSpriteTint.ToUnityColor();
				_lockOverlay.enabled = false;
				_label.text = _price == 0 ? "FREE" : _price.ToString();
				_label.color = _colors.InsufficientBitsTextColor.ToUnityColor();
			}
			else if(!_levelLocked && !_boosterBitsLocked && _soldOut)									// L: 0, B: 0, S: 1
			{
				_graphic.color = _colors.DefaultSpriteTint.ToUnityColor();
				_lockOverlay.enabled = false;
				_label.text = "EQUIP";
				_label.color = _colors.LevelLockedBitsTextColor.ToUnityColor();
			}
			else																						// L: 0, B: 0, S: 0
			{
				_graphic.color = _colors.DefaultSpriteTint.ToUnityColor();
				_lockOverlay.enabled = false;
				_label.text = _price == 0 ? "FREE" : _price.ToString();
				_label.color = _colors.SufficientBitsTextColor.ToUnityColor();
			}
		}
	}
}
