using Lanvania.Interface;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Lanvania.Mercury
{
	// manages the body thickness (on the canvas as a slider)
	[RequireComponent(typeof(Slider))]
	public class AvatarBodyThicknessPicker : AvatarCustomizationPicker
    {
        /// <summary>
        /// Two-way link: the avatar data pushes thickness into the slider, and user drags push it
        /// back through Selected.
        /// </summary>
        [Inject] private IAvatarData _avatarData;

        // the slider reference
        private Slider _slider;

        // whether or not this update was done by a script and not by the user
        private bool _wasSetByScript;

        // called at the start by unity
        public void Start()
        {
            // find the slider component and subscribe to its on value changed event
            _slider = GetComponent<Slider>();
            // Slider reports float values only, so only the float overload of Select does any
            // work.
            _slider.onValueChanged.AddListener(Select);
            // subscribe to the body thickness set event
            _avatarData.BodyThicknessSet += BodyThicknessChanged;
        }

        // this does nothing since we only have one
        public override void Select(int id)
        {
        }

        // this does nothing since we have none
        public override void Select(Color color)
        {
        }

        // callback when the slider value changes
        public override void Select(float value)
        {
            // we ignore when the value is changed by the script
            if (_wasSetByScript)
            {
                // Consumes the flag set in BodyThicknessChanged so the echo of a scripted value is
                // not raised as a user choice and saved to history.
                _wasSetByScript = false;
            }

            // tell the avatar that this is the new body thickness
            else
            {
                // Only user drags reach here; the customizer stores the value and saves a history
                // step.
                RaiseSelected(this, new FloatEventArgs(value));
            }
        }

        // callback when the body thickness is set by code
        public void BodyThicknessChanged(object sender, FloatEventArgs e)
        {
            // make sure it works
            if (_slider != null)
            {
                // set the slider to the given
                _wasSetByScript = true;
                // Slider does not fire onValueChanged when the value is unchanged, so the flag is
                // cleared here too, or it would swallow the next real drag.
                _slider.value = e.Value;
                _wasSetByScript = false;
            }
        }
    }
}
