/*
 * Runs one logo item in the avatar shop. After InjectPicker and Initialize, a click either buys
 * the logo, deducting bits and recording the purchase, or equips an owned one. Logo changes on
 * _avatarData and a downloaded purchase record each trigger UpdateButton. That method maps three
 * lock and ownership flags to the graphic tint, overlay and label.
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
	public class AvatarCustomizationLogoButton : AvatarCustomizationButton
	{
		AvatarLogoPicker _logoPicker;
		RawImage             _logo;
		Text                 _label;
		Image                _lockOverlay;

		public override void InjectPicker(AvatarCustomizationPicker picker)
		{
			// This stays null unless the picker is an AvatarLogoPicker; Select in OnClick then
			// throws.
			_logoPicker = picker as AvatarLogoPicker;
		}

		public override void Initialize(ItemData data)
		{
			base.Initialize(data);
			// The handler ignores which logo was set and simply redraws.
			_avatarData.LogoSet += LogoSet;

			// Label, LockOverlay and Graphic must exist as direct children; a missing one makes
			// GetComponent throw on null.
			_label = transform.Find("Label").GetComponent<Text>();
			_lockOverlay = transform.Find("LockOverlay").GetComponent<Image>();
			_logo = transform.Find("Graphic").GetComponent<RawImage>();
			// A logo with no texture is hidden rather than drawn blank.
			if(data.Texture == null)
			{
				_logo.enabled = false;
			}
			else
			{
				_logo.texture = _data.Texture;
			}
				
			// A price of 0 marks the logo owned immediately.
			if(_data.Price == 0)
			{
				_soldOut = true;
			}

			UpdateButton();
		}

		void LogoSet(object sender, IDEventArgs e)
		{
			UpdateButton();
		}

		public override void OnClick()
		{
			// Steps run in this order: take the bits, equip the logo, record the purchase under
			// "Logo", then mark it owned.
			if(Purchasable)
			{
				_studentData.RemoveBoosterBits(_price);
				_logoPicker.Select(_data.ID);
				_purchaseManager.ItemPurchased(AvatarCustomizationItemType.Logo.ToString(), _data.ID);
				_soldOut = true;
			}
			// This is not an else branch, so the check also runs right after a purchase in the
			// same click.
			if(SoldOut) 
			{
				_logoPicker.Select(_data.ID);
			}
			UpdateButton();
		}

		protected override void OnDataDownloaded()
		{		
			// A purchase found for "Logo" plus the ID marks the item owned. Nothing here ever
			// clears it.
			if(_purchaseManager.CheckIfPurchased(AvatarCustomizationItemType.Logo.ToString(), _data.ID))
			{
				_soldOut = true;
				UpdateButton();
			}
		}

		protected override void UpdateButton()
		{
			// This skips the redraw while any widget is unassigned or destroyed; Unity reports
			// destroyed objects as == null.
			if (_lockOverlay == null || _logo == null || _label == null || _lockOverlay.gameObject == null || _logo.gameObject == null || _label.gameObject == null)
			{
				return;
			}

			// Eight rows cover every flag combination. An owned item shows EQUIP, and the overlay
			// shows whenever _levelLocked is set. Unowned level-locked items show a silhouette and
			// "Level " plus _levelReq. Otherwise the label is the price, or FREE when _price is 0.
			if(_levelLocked && _boosterBitsLocked && _soldOut) 											// L: 1, B: 1, S: 1
			{
				_logo.color = _colors.DefaultSpriteTint.ToUnityColor();
				_lockOverlay.enabled = true;
				_label.text = "EQUIP";
				_label.color = _colors.LevelLockedBitsTextColor.ToUnityColor();
			}
			else if(_levelLocked && _boosterBitsLocked && !_soldOut)									// L: 1, B: 1, S: 0
			{
				_logo.color = _colors.SilhouetteSpriteTint.ToUnityColor();
				_lockOverlay.enabled = true;
				_label.text = "Level " + _levelReq;
				_label.color = _colors.LevelLockedBitsTextColor.ToUnityColor();
			}
			else if(_levelLocked && !_boosterBitsLocked && _soldOut)									// L: 1, B: 0, S: 1
			{
				_logo.color = _colors.DefaultSpriteTint.ToUnityColor();
				_lockOverlay.enabled = true;
				_label.text = "EQUIP";
				_label.color = _colors.LevelLockedBitsTextColor.ToUnityColor();
			}
			else if(_levelLocked && !_boosterBitsLocked && !_soldOut)									// L: 1, B: 0, S: 0
			{
				_logo.color = _colors.SilhouetteSpriteTint.ToUnityColor();
				_lockOverlay.enabled = true;
				_label.text = "Level " + _levelReq;
				_label.color = _colors.LevelLockedBitsTextColor.ToUnityColor();
			}
			else if(!_levelLocked && _boosterBitsLocked && _soldOut)									// L: 0, B: 1, S: 1
			{
				_logo.color = _colors.DefaultSpriteTint.ToUnityColor();
				_lockOverlay.enabled = false;
				_label.text = "EQUIP";
				_label.color = _colors.LevelLockedBitsTextColor.ToUnityColor();
			}
			else if(!_levelLocked && _boosterBitsLocked && !_soldOut)									// L: 0, B: 1, S: 0
			{
				_logo.color = _colors.DefaultSpriteTint.ToUnityColor();
				_lockOverlay.enabled = false;
				_label.text = _price == 0 ? "FREE" : _price.ToString();
				_label.color = _colors.InsufficientBitsTextColor.ToUnityColor();
			}
			else if(!_levelLocked && !_boosterBitsLocked && _soldOut)									// L: 0, B: 0, S: 1
			{
				_logo.color = _colors.DefaultSpriteTint.ToUnityColor();
				_lockOverlay.enabled = false;
				_label.text = "EQUIP";
				_label.color = _colors.LevelLockedBitsTextColor.ToUnityColor();
			}
			else																						// L: 0, B: 0, S: 0
			{
				_logo.color = _colors.DefaultSpriteTint.ToUnityColor();
				_lockOverlay.enabled = false;
				_label.text = _price == 0 ? "FREE" : _price.ToString();
				_label.color = _colors.SufficientBitsTextColor.ToUnityColor();
			}
		}
	}
}
