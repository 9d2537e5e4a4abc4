/*
 * Base behaviour for navigation menu controls that turn off during pause and on time-out and can
 * blink for attention. Start caches the Selectable and Image and subscribes to three events: the
 * pause screen's continue, the pause button and the reward timer's time-out. These events call
 * EnableControl and DisableControl. While the control is active, blinking switches the image's
 * override sprite between the pressed sprite and none every half second. A permanent disable
 * blocks every later EnableControl.
 */
using UnityEngine;
using Lanvania.Mercury;
using Lanvania.Interface.Manager;
using System;
using Lanvania.Common.Extensions;
using UnityEngine.UI;
using Zenject;

namespace Lanvania.Mercury
{
	public abstract class NavMenuControl :  MonoBehaviour, INavMenuControl
	{
		[Inject] private IPauseScreen _pauseScreen;
		[Inject] private IPauseButton _pauseButton;
		[Inject] private IRewardGameTimer _rewardGameTimer;

		protected const float ACTIVE_ALPHA = 1.0f;
		protected const float INACTIVE_ALPHA = 0.5f;

		protected Selectable _control;
		protected Image _buttonSprite;

		protected Sprite _normalSprite;
		protected SpriteState _spriteState;

		protected Color _activeColor;
		protected Color _inactiveColor;

		private bool _blinking = false;
		private bool _blinkIn = true;
		private float _blinkTimer = 0.0f;

		private const float BLINK_INTERVAL = 0.5f;

		private bool _isActive = true;
		/// <summary>
		/// Cleared only by a permanent DisableControl and never set back here, so after a time-out
		/// the control stays disabled.
		/// </summary>
		protected bool _canReEnable = true;

		public bool DisablesOnTimeout = true;

		public virtual void Start()
		{
			_control = GetComponent<Selectable>();
			_buttonSprite = GetComponent<Image>();

			_normalSprite = GetComponent<Image>().sprite;
			_spriteState = _control.spriteState;

			_pauseScreen.ContinuePressed += ContinuePressed;
			_pauseButton.PauseButtonPressed += PauseButtonPressed;
			_rewardGameTimer.OutOfTime += OutOfTime;
		}

		public void Update()
		{
			// The timer runs only while blinking and active, so a disabled control freezes its
			// blink. Example: from the pressed sprite, the override clears 0.5 s later and returns
			// 0.5 s after that.
			if(_blinking && _isActive)
			{
				_blinkTimer += Time.deltaTime;
				
				if(_blinkIn)
				{
					if(_blinkTimer >= BLINK_INTERVAL)
					{
						_blinkIn = false;
						_blinkTimer = 0;
						_buttonSprite.overrideSprite = null;
					}
				}
				else
				{
					if(_blinkTimer >= BLINK_INTERVAL)
					{
						_blinkIn = true;
						_blinkTimer = 0;
						_buttonSprite.overrideSprite = _spriteState.pressedSprite;
					}
				}
			}
		}

		public virtual void EnableControl()
		{
			if(!_canReEnable)
			{
				return;
			}

			_control.interactable = true;

			// When blinking, re-enabling restarts the cycle at the pressed sprite with a fresh
			// timer; otherwise any leftover override is cleared.
			if(_blinking)
			{
				_blinkTimer = 0;
				_blinkIn = true;
				_buttonSprite.overrideSprite = _spriteState.pressedSprite;
			}
			else
			{
				_buttonSprite.overrideSprite = null;
			}

			_isActive = true;
		}

		public virtual void DisableControl(bool permanent=false, bool disableButton=true)
		{
			// With disableButton false the Selectable stays clickable, but the control is still
			// marked inactive, which halts blinking.
			_control.interactable = !disableButton;

			_isActive = false;
			
			if(permanent)
			{
				_canReEnable = false;
			}
		}

		public void Blink()
		{
			_blinking = true;

			// While the control is inactive only the flag is set, and the visible blink begins
			// when EnableControl runs.
			if(_isActive)
			{
				_blinkTimer = 0;
				_blinkIn = true;
				_buttonSprite.overrideSprite = _spriteState.pressedSprite;
			}
		}

		public void StopBlink()
		{
			_blinking = false;
			_blinkTimer = 0;
			_blinkIn = false;
			_buttonSprite.overrideSprite = null;
		}

		private void ContinuePressed(System.Object sender, PauseScreenClickedEventArgs pauseScreenClickedEventArgs)
		{
			EnableControl();
		}

		private void PauseButtonPressed()
		{
			// A pause is never permanent, so ContinuePressed can re-enable the control.
			DisableControl(false,true);
		}

		private void OutOfTime()
		{
			if(DisablesOnTimeout)
			{
				// A time-out disables the control permanently, unless DisablesOnTimeout is false.
				DisableControl(true, true);
			}
		}
	}

	/// <summary>
	/// NavMenuToggle caches its TwoStateToggle after the base Start has set up the control and
	/// subscriptions.
	/// </summary>
	[RequireComponent(typeof(TwoStateToggle))]
	public class NavMenuToggle : NavMenuControl
	{
		protected TwoStateToggle _toggle;

		public override void Start()
		{
			base.Start();
			_toggle = GetComponent<TwoStateToggle>();
		}
	}
}
