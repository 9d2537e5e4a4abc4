/*
 * Runs one pattern item that can serve either shirts or pants, as set by the public PatternType
 * field. Initialize listens to both shirt and pants pattern events, and only redraws for the type
 * it matches. Clicks buy or equip through the injected picker, which is kept without a cast.
 * Downloaded purchase records mark the item owned. UpdateButton maps the lock and ownership flags
 * to tint, overlay and label.
 */
using Lanvania.Interfaces.Business;
using Lanvania.Interfaces.Common;
using Lanvania.Interfaces.Controllers;
using Lanvania.Interfaces.Services;
using Uniject.Impl;
using UnityEngine;
using UnityEngine.UI;

namespace Lanvania.Mercury
{
	public class AvatarCustomizationPatternButton : AvatarCustomizationButton
	{
		/// <summary>
		/// Chooses which of the two pattern events redraws this button. It must be Shirt or Pants
		/// for either one to react.
		/// </summary>
		public PatternType 	PatternType;

		AvatarCustomizationPicker _picker;
		RawImage                  _pattern;
		Text                      _label;
		Image                     _lockOverlay;

		public override void InjectPicker(AvatarCustomizationPicker picker)
		{
			// Taken as the base picker type with no cast, so any picker works here.
			_picker = picker;
		}

		public override void Initialize(ItemData data)
		{
			base.Initialize(data);
			// Both events are subscribed, and PatternType filters them in the handlers below.
			_avatarData.ShirtPatternSet += ShirtPatternSet;
			_avatarData.PantsPatternSet += PantsPatternSet;

			// A missing Label, LockOverlay or Graphic child makes GetComponent run on null and
			// throw.
			_label = transform.Find("Label").GetComponent<Text>();
			_lockOverlay = transform.Find("LockOverlay").GetComponent<Image>();
			_pattern = transform.Find("Graphic").GetComponent<RawImage>();
			// If the texture is null, the graphic is hidden rather than shown empty.
			if(_data.Texture == null)
			{
				_pattern.enabled = false;
			}
			else
			{
				_pattern.texture = _data.Texture;
			}
				
			// A free pattern starts owned, so its label reads EQUIP.
			if(_data.Price == 0)
			{
				_soldOut = true;
			}

			UpdateButton();
		}

		void ShirtPatternSet(object sender, IDEventArgs e)
		{
			// A shirt pattern change only matters to shirt pattern buttons; pants buttons ignore
			// it.
			if(PatternType == PatternType.Shirt)
			{
				UpdateButton();
			}
		}

		void PantsPatternSet(object sender, IDEventArgs e)
		{
			if(PatternType == PatternType.Pants)
			{
				UpdateButton();
			}
		}

		public override void OnClick()
		{
			// Purchase: deduct _price bits, select, record under "Pattern" plus the ID, mark
			// owned. Shirt and pants patterns share that key, so the ID alone tells them apart.
			if(Purchasable)
			{
				_studentData.RemoveBoosterBits(_price);
				_picker.Select(_data.ID);
				_purchaseManager.ItemPurchased(AvatarCustomizationItemType.Pattern.ToString(), _data.ID);
				_soldOut = true;
			}
			// This separate if also runs after a purchase in the same click.
			if(SoldOut) 
			{
				_picker.Select(_data.ID);
			}
			UpdateButton();
		}

		protected override void OnDataDownloaded()
		{		
			// This can only set the owned flag, never clear it.
			if(_purchaseManager.CheckIfPurchased(AvatarCustomizationItemType.Pattern.ToString(), _data.ID))
			{
				_soldOut = true;
				UpdateButton();
			}
		}

		protected override void UpdateButton()
		{
			// No redraw happens until all three widgets exist, and none after Unity destroys them.
			if (_lockOverlay == null || _pattern == null || _label == null || _lockOverlay.gameObject == null || _pattern.gameObject == null || _label.gameObject == null)
			{
				return;
			}

			// Example: with _levelLocked true, _soldOut false and _levelReq 8, the row L: 1, B: *,
			// S: 0 gives a silhouette tint, the overlay and "Level 8". Once owned, the same item
			// reads EQUIP in the default tint.
			if(_levelLocked && _boosterBitsLocked && _soldOut) 											// L: 1, B: 1, S: 1
			{
				_pattern.color = _colors.DefaultSpriteTint.ToUnityColor();
				_lockOverlay.enabled = true;
				_label.text = "EQUIP";
				_label.color = _colors.LevelLockedBitsTextColor.ToUnityColor();
			}
			else if(_levelLocked && _boosterBitsLocked && !_soldOut)									// L: 1, B: 1, S: 0
			{
				_pattern.color = _colors.SilhouetteSpriteTint.ToUnityColor();
				_lockOverlay.enabled = true;
				_label.text = "Level " + _levelReq;
				_label.color = _colors.LevelLockedBitsTextColor.ToUnityColor();
			}
			else if(_levelLocked && !_boosterBitsLocked && _soldOut)									// L: 1, B: 0, S: 1
			{
				_pattern.color = _colors.DefaultSpriteTint.ToUnityColor();
				_lockOverlay.enabled = true;
				_label.text = "EQUIP";
				_label.color = _colors.LevelLockedBitsTextColor.ToUnityColor();
			}
			else if(_levelLocked && !_boosterBitsLocked && !_soldOut)									// L: 1, B: 0, S: 0
			{
				_pattern.color = _colors.SilhouetteSpriteTint.ToUnityColor();
				_lockOverlay.enabled = true;
				_label.text = "Level " + _levelReq;
				_label.color = _colors.LevelLockedBitsTextColor.ToUnityColor();
			}
			else if(!_levelLocked && _boosterBitsLocked && _soldOut)									// L: 0, B: 1, S: 1
			{
				_pattern.color = _colors.DefaultSpriteTint.ToUnityColor();
				_lockOverlay.enabled = false;
				_label.text = "EQUIP";
				_label.color = _colors.LevelLockedBitsTextColor.ToUnityColor();
			}
			else if(!_levelLocked && _boosterBitsLocked && !_soldOut)									// L: 0, B: 1, S: 0
			{
				_pattern.color = _colors.DefaultSpriteTint.ToUnityColor();
				_lockOverlay.enabled = false;
				_label.text = _price == 0 ? "FREE" : _price.ToString();
				_label.color = _colors.InsufficientBitsTextColor.ToUnityColor();
			}
			else if(!_levelLocked && !_boosterBitsLocked && _soldOut)									// L: 0, B: 0, S: 1
			{
				_pattern.color = _colors.DefaultSpriteTint.ToUnityColor();
				_lockOverlay.enabled = false;
				_label.text = "EQUIP";
				_label.color = _colors.LevelLockedBitsTextColor.ToUnityColor();
			}
			else																						// L: 0, B: 0, S: 0
			{
				_pattern.color = _colors.DefaultSpriteTint.ToUnityColor();
				_lockOverlay.enabled = false;
				_label.text = _price == 0 ? "FREE" : _price.ToString();
				_label.color = _colors.SufficientBitsTextColor.ToUnityColor();
			}
		}
	}
}
