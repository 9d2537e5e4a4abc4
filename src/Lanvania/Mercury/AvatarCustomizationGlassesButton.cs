/*
 * Runs one glasses item in the avatar shop. Initialize binds the item data and the child widgets,
 * and OnClick buys or equips the item through the injected picker. UpdateButton redraws the tint,
 * lock overlay and label from three flags. Glasses changes on _avatarData and a purchase record
 * found by OnDataDownloaded both lead back to UpdateButton.
 */
using UnityEngine;
using UnityEngine.UI;
using Uniject.Impl;
using Lanvania.Interfaces.Business;
using Lanvania.Interfaces.Common;
using Lanvania.Interfaces.Controllers;
using Lanvania.Interfaces.Services;

namespace Lanvania.Mercury
{
	public class AvatarCustomizationGlassesButton : AvatarCustomizationButton
	{
		AvatarGlassesPicker _glassesPicker;
		RawImage            _graphic;
		Text                _label; 
		Image               _lockOverlay;

		public override void InjectPicker(AvatarCustomizationPicker picker)
		{
			// The as cast leaves _glassesPicker null for any other picker type, and OnClick would
			// then throw at Select.
			_glassesPicker = picker as AvatarGlassesPicker;
		}

		public override void Initialize(ItemData data)
		{
			base.Initialize(data);
			// Every glasses change redraws this button, whichever item was picked; the event
			// arguments are not read.
			_avatarData.GlassesSet += GlassesSet;

			// The prefab needs children named Label, LockOverlay and Graphic; Transform.Find
			// returns null for a missing one and GetComponent then throws.
			_label = transform.Find("Label").GetComponent<Text>();
			_lockOverlay = transform.Find("LockOverlay").GetComponent<Image>();
			_graphic = transform.Find("Graphic").GetComponent<RawImage>();
			if(_data.Texture == null)
			{
				_graphic.enabled = false;
			}
			else
			{
				_graphic.texture = data.Texture;
			}

			// Free items count as owned from the start, so they show EQUIP at once.
			if(_data.Price == 0)
			{
				_soldOut = true;
			}

			UpdateButton();
		}

		void GlassesSet(object sender, IDEventArgs e)
		{
			UpdateButton();
		}

		public override void OnClick()
		{
			// A purchase deducts _price bits, equips the item, records it under "Glasses" plus the
			// ID, then marks it owned.
			if(Purchasable)
			{
				_studentData.RemoveBoosterBits(_price);
				_glassesPicker.Select(_data.ID);
				_purchaseManager.ItemPurchased(AvatarCustomizationItemType.Glasses.ToString(), _data.ID);
				_soldOut = true;
			}
			// This is a separate if, not else, so it is also checked in the same click straight
			// after a purchase.
			if(SoldOut) 
			{
				_glassesPicker.Select(_data.ID);
			}
			UpdateButton();
		}

		protected override void OnDataDownloaded()
		{		
			// This only ever sets _soldOut; a false answer leaves an earlier owned state in place.
			if(_purchaseManager.CheckIfPurchased(AvatarCustomizationItemType.Glasses.ToString(), _data.ID))
			{
				_soldOut = true;
				UpdateButton();
			}
		}

		protected override void UpdateButton()
		{
			// Returns without change if Initialize has not yet found the widgets or Unity has
			// destroyed them, since Unity's == null is true for destroyed objects.
			if (_lockOverlay == null || _graphic == null || _label == null || _lockOverlay.gameObject == null || _graphic.gameObject == null || _label.gameObject == null)
			{
				return;
			}

			// Owned rows (S: 1) show EQUIP in the default tint, and the overlay follows
			// _levelLocked alone. Unowned level-locked rows show a silhouette and, with _levelReq
			// 5, "Level 5". Other rows show the price, such as "120", or FREE at 0.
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
