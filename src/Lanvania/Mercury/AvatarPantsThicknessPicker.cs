/*
 * Slider picker for pants thickness. User slider moves are raised as FloatEventArgs, and thickness
 * values pushed from avatar data move the slider without being raised again. The pants type
 * enables the slider only for pants.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Lanvania.Mercury
{
    [RequireComponent(typeof(Slider))]
    public class AvatarPantsThicknessPicker : AvatarCustomizationPicker
    {
		[Zenject.InjectAttribute]
		private IAvatarData _avatarData;
		private Slider _slider;
		/// <summary>
		/// True only while a script-driven slider change is in progress, so Select can skip its
		/// echo.
		/// </summary>
		private bool _wasSetByScript;

        /// <summary>
        /// Subscriptions start here, and the handlers skip their work while _slider is null.
        /// </summary>
        public void Start()
        {
			_slider = GetComponent<Slider>();
            _slider.onValueChanged.AddListener(Select);
			_avatarData.PantsThicknessSet += PantsThicknessSet;
			_avatarData.PantsTypeSet += PantsTypeSet;
        }

        public override void Select(float value)
        {
			// Example: data sets 0.5, the slider moves and calls Select, which clears the flag and
			// raises nothing.
			if (_wasSetByScript) {
				_wasSetByScript = false;
			} else {
				RaiseSelected(this, new FloatEventArgs(value));
			}
        }

        public override void Select(int id)
		{
			throw new NotImplementedException();
        }

        public override void Select(Color color)
		{
            throw new NotImplementedException();
        }

		private void PantsTypeSet(object sender, IDEventArgs e)
		{
			if (_slider != null) {
				_slider.interactable = e.ID == (int)PantsType.Pants; //Only pants (not skirts) can have a thickness variable.
			}
		}

		private void PantsThicknessSet(object sender, FloatEventArgs e)
		{
			if (_slider != null) {
				// Setting Slider.value invokes onValueChanged at once when the value changes, so
				// Select sees the flag.
				_wasSetByScript = true;
				_slider.value = e.Value;
				// An unchanged value fires no onValueChanged to clear the flag.
				_wasSetByScript = false;
			}
		}
    }
}
