/*
 * Store entry for one track item. InitializeButton caches the child Graphic, LockOverlay and
 * Label, copies the prefab, price and level requirement from the ItemData, and then refreshes the
 * display. A click while Purchasable deducts the price in booster bits, instantiates the prefab,
 * passes its ITrackPiece to the track manager and closes the store node.
 */
using Lanvania.Activities;
using Lanvania.Interface;
using Lanvania.Interface.Media;
using Uniject.Impl;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Lanvania.Mercury
{
	public class MazelCoasterStoreButton : uStoreButton
	{

		[Inject("Store")]
		private IUITreeNode _storeTreeNode;

		[Inject]
		private ITrackManager _trackManager;

		[Inject]
		private Interface.IInstantiator _instantiator;

		private ItemData _data;

		private GameObject _prefab;

		private Image _lockOverlay;

		private Image _graphic;

		private Text _label;

		/// <summary>
		/// Both lock flags must be clear; either one alone blocks a purchase.
		/// </summary>
		public override bool Purchasable
		{
			get
			{
				return !_levelLocked && !_boosterBitsLocked;
			}
		}

		public void InitializeButton(ItemData data)
		{
			_data = data;
			_graphic = transform.Find("Graphic").GetComponent<Image>();
			_lockOverlay = transform.Find("LockOverlay").GetComponent<Image>();
			_label = transform.Find("Label").GetComponent<Text>();

			// These must be set before UpdateButton, which reads _price and _levelReq for the
			// label.
			_prefab = _data.Prefab;
			_price = _data.Price;
			_levelReq = _data.LevelReq;

			_graphic.sprite = _data.Sprite;

			base.Initialize();
			UpdateButton();
		}


		public override void OnClick()
		{
			if (Purchasable == true)
			{
				// Bits are removed before the piece is created, and the store node is deactivated
				// only after the track manager has the piece.
				_studentData.RemoveBoosterBits(_price);
				var newTrackPiece = _instantiator.Instantiate(_prefab);
				_trackManager.TrackPiecePurchased(_instantiator.GetComponent<ITrackPiece>(newTrackPiece));

				_storeTreeNode.Deactivate();
			}
		}

		protected override void UpdateButton()
		{
			// Returns without change until InitializeButton has found the children.
			if (_lockOverlay == null || _graphic == null || _label == null || _lockOverlay.gameObject == null || _graphic.gameObject == null || _label.gameObject == null)
			{
				return;
			}

			// The level lock wins: the first two branches render alike, showing "Level 5" for a
			// requirement of 5 whatever the bits state.
			if (_levelLocked && _boosterBitsLocked)
			{
				_graphic.color = _colors.SilhouetteSpriteTint.ToUnityColor();
				_lockOverlay.enabled = true;
				_label.text = "Level " + _levelReq;
				_label.color = _colors.LevelLockedBitsTextColor.ToUnityColor();
			}
			else if (_levelLocked && !_boosterBitsLocked)
			{
				_graphic.color = _colors.SilhouetteSpriteTint.ToUnityColor();
				_lockOverlay.enabled = true;
				_label.text = "Level " + _levelReq;
				_label.color = _colors.LevelLockedBitsTextColor.ToUnityColor();
			}
			else if (!_levelLocked && _boosterBitsLocked)
			{
				_graphic.color = _colors.DefaultSpriteTint.ToUnityColor();
				_lockOverlay.enabled = false;
				_label.text = _price == 0 ? "FREE" : _price.ToString();
				_label.color = _colors.InsufficientBitsTextColor.ToUnityColor();
			}
			else
			{
				_graphic.color = _colors.DefaultSpriteTint.ToUnityColor();
				_lockOverlay.enabled = false;
				_label.text = _price == 0 ? "FREE" : _price.ToString();
				_label.color = _colors.SufficientBitsTextColor.ToUnityColor();
			}
		}
	}
}
