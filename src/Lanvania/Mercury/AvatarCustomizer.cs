using System;
using UnityEngine;
using Uniject.Impl;
using Lanvania.Common;
using Lanvania.Common.Extensions;
using Lanvania.Interface.Builder;
using System.Collections.Generic;
using Lanvania.Interface;
using Lanvania.Interface.Factory;
using Lanvania.Interface.Framework;
using Lanvania.Interface.Primitives;
using Zenject;

namespace Lanvania.Mercury
{
	// manages the customization of the avatar
	public class AvatarCustomizer : IAvatarCustomizer
	{
		// max undo steps
		private const int MAX_UNDO_HISTORY = 20;

        // helpers
        private IAvatarData _avatarData;
		/// <summary>
		/// Used only to skip history saves while the mouse is held or the screen touched.
		/// </summary>
		private IInput _input;
        private IRandomFactory _randomFactory;

        // unlocks
        private IPurchaseManager _purchaseManager;

		// item managers
		private IItemManager _patternItemManager;
		private IItemManager _hairItemManager;
		private IItemManager _glassesItemManager;
		private IItemManager _logoItemManager;
		private IItemManager _shirtItemManager;
		private IItemManager _pantsItemManager;

		// history
		private event Action _historyChanged;
		/// <summary>
		/// Oldest state at the front, current state at the back; capped at MAX_UNDO_HISTORY
		/// entries.
		/// </summary>
		private LinkedList<AvatarDataSerializable> _history = new LinkedList<AvatarDataSerializable>();

		// construct and subscribe to the events for customization changes
		public AvatarCustomizer(
			IAvatarData avatarData, IRandomFactory randomFactory, IInput input, IPurchaseManager purchaseManager,
			[Inject("Pattern")] IItemManager patternItemManager, [Inject("Hair")] IItemManager hairItemManager,
			[Inject("Glasses")] IItemManager glassesItemManager, [Inject("Logo")] IItemManager logoItemManager,
			[Inject("Shirt")] IItemManager shirtItemManager, [Inject("Pants")] IItemManager pantsItemManager,
			[Inject("SkinColor")] AvatarCustomizationPicker skinColorPicker,
			[Inject("HairColor")] AvatarCustomizationPicker hairColorPicker,
			[Inject("EyeColor")] AvatarCustomizationPicker eyeColorPicker,
			[Inject("ShirtColor")] AvatarCustomizationPicker shirtColorPicker,
			[Inject("ShirtColor2")] AvatarCustomizationPicker shirtColor2Picker,
			[Inject("PantsColor")] AvatarCustomizationPicker pantsColorPicker,
			[Inject("PantsColor2")] AvatarCustomizationPicker pantsColor2Picker,
			[Inject("ShirtPattern")] AvatarCustomizationPicker shirtPatternPicker,
			[Inject("PantsPattern")] AvatarCustomizationPicker pantsPatternPicker,
			[Inject("BodyThickness")] AvatarCustomizationPicker bodyThicknessPicker,
			[Inject("Shirt")] AvatarCustomizationPicker shirtPicker,
			[Inject("Pants")] AvatarCustomizationPicker pantsPicker,
			[Inject("Hair")] AvatarCustomizationPicker hairPicker,
			[Inject("Glasses")] AvatarCustomizationPicker glassesPicker,
			[Inject("Logo")] AvatarCustomizationPicker logoPicker,
			[Inject("ShoeColor")] AvatarCustomizationPicker shoeColorPicker,
			[Inject("HatColor")] AvatarCustomizationPicker hatColorPicker,
			[Inject("HatColor2")] AvatarCustomizationPicker hatColor2Picker,
			[Inject("PantsThickness")] AvatarCustomizationPicker pantsThicknessPicker)
		{
			// store for ready use in the class
			this._avatarData = avatarData;
			// Undo needs at least two entries: the back is the current state, the one before it is
			// restored.
			this._input = input;

            this._randomFactory = randomFactory;

            this._purchaseManager = purchaseManager;
            this._patternItemManager = patternItemManager;
			this._logoItemManager = logoItemManager;
			this._glassesItemManager = glassesItemManager;
			this._hairItemManager = hairItemManager;
			this._shirtItemManager = shirtItemManager;
			this._pantsItemManager = pantsItemManager;

			// subscribe to the picker events for the various options
			skinColorPicker.Selected += SkinColorSelected;
			hairColorPicker.Selected += HairColorSelected;
			eyeColorPicker.Selected += EyeColorSelected;
			shirtColorPicker.Selected += ShirtColorSelected;
			shirtColor2Picker.Selected += ShirtColor2Selected;
			pantsColorPicker.Selected += PantsColorSelected;
			pantsColor2Picker.Selected += PantsColor2Selected;
			shirtPatternPicker.Selected += ShirtPatternSelected;
			pantsPatternPicker.Selected += PantsPatternSelected;
			bodyThicknessPicker.Selected += BodyThicknessSelected;
			shirtPicker.Selected += ShirtTypeSelected;
			pantsPicker.Selected += PantsTypeSelected;
			hairPicker.Selected += HairSelected;
			glassesPicker.Selected += GlassesSelected;
			logoPicker.Selected += LogoSelected;
			shoeColorPicker.Selected += ShoeColorSelected;
			hatColorPicker.Selected += HatColorSelected;
			hatColor2Picker.Selected += HatColor2Selected;
			pantsThicknessPicker.Selected += PantsThicknessSelected;
		}

		// history event
		public event Action HistoryChanged
		{
			// Invokes the listener before adding it, so a null listener throws here.
			add
			{
				// Called right away so a new listener syncs to the current history count without
				// waiting for a change.
				value();
				_historyChanged += value;
			}
			remove
			{
				_historyChanged -= value;
			}
		}

		// count of the contents of the undo stack
		public int HistoryCount
		{
			get
			{
				return _history.Count;
			}
		}

		// hookup pickers to avatar data
		private void SkinColorSelected(object sender, EventArgs e)
		{
			// the color
			Common.Color color = ((ColorEventArgs)e).Color.ToLanvaniaColor();
			// set the skin color
			_avatarData.SkinColor = color;
			// update the history for the new state of the avatar after customization
			UpdateHistory(HistoryFlags.Save);
		}

		// same as above
		private void HairColorSelected(object sender, EventArgs e)
		{
			// the color
			Common.Color color = ((ColorEventArgs)e).Color.ToLanvaniaColor();
			_avatarData.HairColor = color;
			// update history
			UpdateHistory(HistoryFlags.Save);
		}

		// same as above
		private void EyeColorSelected(object sender, EventArgs e)
		{
			Common.Color color = ((ColorEventArgs)e).Color.ToLanvaniaColor();
			_avatarData.EyeColor = color;
			UpdateHistory(HistoryFlags.Save);
		}

		// same as above
		private void ShirtColorSelected(object sender, EventArgs e)
		{
			Common.Color color = ((ColorEventArgs)e).Color.ToLanvaniaColor();
			_avatarData.ShirtColor = color;
			UpdateHistory(HistoryFlags.Save);
		}

		// same as above
		private void ShirtColor2Selected(object sender, EventArgs e)
		{
			Common.Color color = ((ColorEventArgs)e).Color.ToLanvaniaColor();
			_avatarData.ShirtColor2 = color;
			UpdateHistory(HistoryFlags.Save);
		}

		// same as above
		private void PantsColorSelected(object sender, EventArgs e)
		{
			Common.Color color = ((ColorEventArgs)e).Color.ToLanvaniaColor();
			_avatarData.PantsColor = color;
			UpdateHistory(HistoryFlags.Save);
		}

		// same as above
		private void PantsColor2Selected(object sender, EventArgs e)
		{
			Common.Color color = ((ColorEventArgs)e).Color.ToLanvaniaColor();
			_avatarData.PantsColor2 = color;
			UpdateHistory(HistoryFlags.Save);
		}

		// same as above
		private void ShirtPatternSelected(object sender, EventArgs e)
		{
			int id = ((IDEventArgs)e).ID;
			_avatarData.ShirtPattern = id;
			UpdateHistory(HistoryFlags.Save);
		}

		// same as above
		private void PantsPatternSelected(object sender, EventArgs e)
		{
			int id = ((IDEventArgs)e).ID;
			_avatarData.PantsPattern = id;
			UpdateHistory(HistoryFlags.Save);
		}

		// same as above
		private void BodyThicknessSelected(object sender, EventArgs e)
		{
			float thickness = ((FloatEventArgs)e).Value;
			_avatarData.BodyThickness = thickness;
			UpdateHistory(HistoryFlags.Save);
		}

		// same as above
		private void ShirtTypeSelected(object sender, EventArgs e)
		{
			ShirtType type = (ShirtType)((IDEventArgs)e).ID;
			_avatarData.ShirtType = type;
			UpdateHistory(HistoryFlags.Save);
		}

		// same as above
		private void PantsTypeSelected(object sender, EventArgs e)
		{
			PantsType type = (PantsType)((IDEventArgs)e).ID;
			_avatarData.PantsType = type;
			UpdateHistory(HistoryFlags.Save);
		}

		// same as above
		private void HairSelected(object sender, EventArgs e)
		{
			int id = ((IDEventArgs)e).ID;
			_avatarData.Hair = id;
			UpdateHistory(HistoryFlags.Save);
		}

		// same as above
		private void GlassesSelected(object sender, EventArgs e)
		{
			int id = ((IDEventArgs)e).ID;
			_avatarData.Glasses = id;
			UpdateHistory(HistoryFlags.Save);
		}

		// same as above
		private void LogoSelected(object sender, EventArgs e)
		{
			int id = ((IDEventArgs)e).ID;
			_avatarData.Logo = id;
			UpdateHistory(HistoryFlags.Save);
		}

		// same as above
		private void ShoeColorSelected(object sender, EventArgs e)
		{
			Common.Color color = ((ColorEventArgs)e).Color.ToLanvaniaColor();
			_avatarData.ShoeColor = color;
			UpdateHistory(HistoryFlags.Save);
		}

		// same as above
		private void HatColorSelected(object sender, EventArgs e)
		{
			Common.Color color = ((ColorEventArgs)e).Color.ToLanvaniaColor();
			_avatarData.HatColor = color;
			UpdateHistory(HistoryFlags.Save);
		}

		// same as above
		private void HatColor2Selected(object sender, EventArgs e)
		{
			Common.Color color = ((ColorEventArgs)e).Color.ToLanvaniaColor();
			_avatarData.HatColor2 = color;
			UpdateHistory(HistoryFlags.Save);
		}

		// same as above
		private void PantsThicknessSelected(object sender, EventArgs e)
		{
			float thickness = ((FloatEventArgs)e).Value;
			_avatarData.PantsThickness = thickness;
			UpdateHistory(HistoryFlags.Save);
		}

		// save state in history according to given history flags
		private void UpdateHistory(HistoryFlags flag)
        {
            // While a slider is dragged, every step would save a state; skipping until release
            // keeps one entry per gesture, but the history event is also skipped.
            if (_input.GetMouseButton(0) || _input.TouchCount > 0)
            {
                return;
            }

			// which history action to execute
			switch (flag)
			{
				// save state
				case HistoryFlags.Save:
					// add to the end
					_history.AddLast(new AvatarDataSerializable(_avatarData.CurrentAvatarData));
					// remove if above the max undo steps
					if (_history.Count > MAX_UNDO_HISTORY)
					{
						// Dropping the oldest entry keeps at most 20 states, so at most 19 undo
						// steps.
						_history.RemoveFirst();
					}
					break;
				// clear history
				case HistoryFlags.Clear:
					_history.Clear();
					// keep one state
					_history.AddLast(new AvatarDataSerializable(_avatarData.CurrentAvatarData));
					break;
				// history already been updated, ignore i.e. do not update history but still call the event
				case HistoryFlags.Ignore:
					break;
				default:
					// Only Save, Clear and Ignore are handled; any other flag throws.
					throw new ArgumentOutOfRangeException("flag");
			}

			// tell anyone who might be intrested in the history that it has changed
			_historyChanged.RaiseAction();
		}

		// clear history
		public void ClearHistory()
		{
			// Leaves exactly one entry, the current avatar, so Undo has nothing to step back to.
			UpdateHistory(HistoryFlags.Clear);
		}

		// undo tha latest change
		public void Undo()
		{
			// remembet to check boundary so we never end up with an empty stack (that is, pop once too many)
			if (_history.Count > 1)
			{
				// get the last element and remove it
				_history.RemoveLast();
				// set the data for the avatar
				_avatarData.SetAvatar(new AvatarDataSerializable(_history.Last.Value));
				// we already updated the histroy along with re-aligning it so we ignore this one
				UpdateHistory(HistoryFlags.Ignore);
			}
			// of we cannot undo (history empty) we do not do anything
		}

		// reset the avatar to default
		public void Reset()
		{
			// simply reset the avatar, this will cause a default avatar to be used based on cutomization type
			_avatarData.SetAvatar(null);
			// don't forget to update the history
			UpdateHistory(HistoryFlags.Save);
		}

		// set a random customization
		public void Random()
		{
			// generate it
			AvatarDataSerializable randomAvatar = new AvatarDataSerializable()
			{
				SkinColor = Colors.Random,
				HairColor = Colors.Random,
				EyeColor = Colors.Random,
				ShirtColor = Colors.Random,
				ShirtColor2 = Colors.Random,
				ShirtPattern = GetRandomShirtPattern(),
				PantsColor = Colors.Random,
				PantsColor2 = Colors.Random,
                PantsPattern = GetRandomPantsPattern(),
				BodyThickness = (float)this._randomFactory.NextDouble(),
				ShirtType = _shirtItemManager.FetchRandomData().ID,
				PantsType = _pantsItemManager.FetchRandomData().ID,
                Hair = GetRandomHair(),
				Glasses = GetRandomGlasses(),
				Logo = GetRandomLogo(),
				ShoeColor = Colors.Random,
				HatColor = Colors.Random,
				HatColor2 = Colors.Random,
				PantsThickness = (float)this._randomFactory.NextDouble()
			};
			// apply it (simulate avatar data)
			_avatarData.SetAvatar(randomAvatar);
			// update history
			UpdateHistory(HistoryFlags.Save);
		}

        // random purchases for avatar

        private int GetRandomShirtPattern()
        {
            // Shirt and pants both draw from the "Pattern" unlocks, so they can get the same
            // pattern.
            int id = this._purchaseManager.GetRandomPurchase(AvatarCustomizationItemType.Pattern.ToString());
            if (id == -1)
            {
                // No pattern unlocked, so the default avatar's shirt pattern is used instead of
                // -1.
                id = this._avatarData.DefaultAvatarData.ShirtPattern;
            }
            return id;
        }

        private int GetRandomPantsPattern()
        {
            int id = this._purchaseManager.GetRandomPurchase(AvatarCustomizationItemType.Pattern.ToString());
            if (id == -1)
            {
                id = this._avatarData.DefaultAvatarData.PantsPattern;
            }
            return id;
        }

        /// <summary>
        /// Falls back to the default hair when nothing is unlocked, so Random never sets -1.
        /// </summary>
        private int GetRandomHair()
        {
            int id = this._purchaseManager.GetRandomPurchase(AvatarCustomizationItemType.Hair.ToString());
            if (id == -1)
            {
                id = this._avatarData.DefaultAvatarData.Hair;
            }
            return id;
        }

        private int GetRandomGlasses()
        {
            int id = this._purchaseManager.GetRandomPurchase(AvatarCustomizationItemType.Glasses.ToString());
            if (id == -1)
            {
                id = this._avatarData.DefaultAvatarData.Glasses;
            }
            return id;
        }

        private int GetRandomLogo()
        {
            int id = this._purchaseManager.GetRandomPurchase(AvatarCustomizationItemType.Logo.ToString());
            if (id == -1)
            {
                id = this._avatarData.DefaultAvatarData.Logo;
            }
            return id;
        }
	}
}
