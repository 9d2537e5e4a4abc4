/*
 * Plays the avatar's idle and reaction clips on a Unity Animation component, with every choice
 * drawn from the injected random source. PlayAnimation crossfades to a clip and starts a
 * WaitForAnim timer for that clip's length. When the timer expires, HandleAnimationEnd picks the
 * next clip from the current state, forming a loop that Start kicks off. Changes to pants, shirt,
 * glasses or logo in the avatar data can cut in with a reaction clip, and the gallery button stops
 * the loop.
 */
namespace Lanvania.Mercury
{
	using Bridges;
	using Features;
	using UnityEngine;
	using Zenject;
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using Lanvania.Activities;
	using Lanvania.Interface.Factory;
	using Lanvania.Automation.Espanol;
	using Lanvania.Services.RequestsAndResponses.Unity;
	using Lanvania.Unity3D;
	using Lanvania.Common.Unity;
	using Lanvania.Activities3D;

	[RequireComponent(typeof(Animation))]
	public class AvatarCustomizationAnimations : MonoBehaviour
	{
		private enum AnimationState
		{
			NormalIdle,
			SpecialIdle,
			Reaction
		}

		private enum AnimationRequestedType
		{
			Pants,
			Shirt,
			Glasses,
			Logo
		}

		const float REACTION_ANIM_CHANCE = 0.1f;
		const float SPECIAL_IDLE_CHANCE = 0.05f;
		const float NEW_IDLE_CHANCE = 0.4f;

		[Inject]
		IAvatarData _avatarData;

		[Inject]
		IRandomFactory _randomFactory;

		[Inject]
		ISpinnable _spinnableAvatar;

		[Inject]
		Activity _activity;

		[Inject("GalleryButton")]
		ActivatableAction _galleryButton;

		/// <summary>
		/// Clip names must exist on the Animation component: GetClip of a missing name returns
		/// null, and PlayAnimation's length read then throws.
		/// </summary>
		List<string> _idleAnimations = new List<string>() { "Idle1", "Idle2", "Idle3", "Idle4" };
		List<string> _specialAnimations = new List<string>() { "Yawn", "Bored1", "LookAround", "Idle5" };

		string _lookPants = "LookPants";
		string _lookArms = "LookArms";
		string _lookGlasses = "GlassLook";
		string _lookLogo = "LogoLook";

		Animation _animation;
		string _currentClipName;

		AnimationState _state;

		[PostInject]
		public void ManualInjection()
		{
			_animation = GetComponent<Animation>();
		}

		void Start()
		{
			_avatarData.PantsTypeSet += (s, e) => PantsChanged();
			_avatarData.PantsColorSet += (s, e) => PantsChanged();
			_avatarData.PantsColor2Set += (s, e) => PantsChanged();
			_avatarData.PantsPatternSet += (s, e) => PantsChanged();
			_avatarData.ShirtTypeSet += (s, e) => ShirtChanged();
			_avatarData.ShirtColorSet += (s, e) => ShirtChanged();
			_avatarData.ShirtColor2Set += (s, e) => ShirtChanged();
			_avatarData.ShirtPatternSet += (s, e) => ShirtChanged();
			_avatarData.GlassesSet += (s, e) => GlassesChanged();
			_avatarData.LogoSet += (s, e) => LogoChanged();
			_galleryButton.Activated += GalleryButtonPressed;
			PickNormalIdle();
		}


		void PantsChanged()
		{
			DecideIfReact(AnimationRequestedType.Pants);
		}

		void ShirtChanged()
		{
			DecideIfReact(AnimationRequestedType.Shirt);
		}

		void GlassesChanged()
		{
			DecideIfReact(AnimationRequestedType.Glasses);
		}

		void LogoChanged()
		{
			DecideIfReact(AnimationRequestedType.Logo);
		}

		/// <summary>
		/// Stopping by name only works because PlayAnimation starts the coroutine with the string
		/// overload.
		/// </summary>
		void InterruptAnimTimer()
		{
			StopCoroutine("WaitForAnim");
		}

		void PickNormalIdle()
		{
			_state = AnimationState.NormalIdle;
			int index = _randomFactory.Next(0,_idleAnimations.Count);
			PlayAnimation(_idleAnimations[index]);
		}

		void PickSpecialIdle()
		{
			_state = AnimationState.SpecialIdle;
			int index = _randomFactory.Next(0,_specialAnimations.Count);
			PlayAnimation(_specialAnimations[index]);
		}

		/// <summary>
		/// A draw below 0.1 plays a reaction. A draw of 0.07 on a shirt change plays LookArms,
		/// while 0.3 leaves the running clip and its timer untouched.
		/// </summary>
		void DecideIfReact(AnimationRequestedType requestedType)
		{
			var chance = _randomFactory.NextDouble();
			if (chance < REACTION_ANIM_CHANCE)
			{
				// The pending timer must be stopped first, otherwise its HandleAnimationEnd would
				// fire mid-reaction and cut the reaction short.
				InterruptAnimTimer();
				_state = AnimationState.Reaction;
				switch (requestedType)
				{
					case AnimationRequestedType.Pants:
						PlayAnimation(_lookPants);
						break;
					case AnimationRequestedType.Shirt:
						PlayAnimation(_lookArms);
						break;
					case AnimationRequestedType.Glasses:
						PlayAnimation(_lookGlasses);
						break;
					case AnimationRequestedType.Logo:
						PlayAnimation(_lookLogo);
						break;
					default:
						throw new ArgumentOutOfRangeException("requestedType");
				}
			}
		}

		/// <summary>
		/// One draw picks a band: 0.03 gives a special idle, 0.2 gives a random normal idle
		/// (possibly the same clip), and 0.7 replays the current clip with the state left at
		/// NormalIdle.
		/// </summary>
		void IdleTransition()
		{
			var chance = _randomFactory.NextDouble();
			if (chance < SPECIAL_IDLE_CHANCE)
				PickSpecialIdle();
			else if (chance >= SPECIAL_IDLE_CHANCE && chance < NEW_IDLE_CHANCE)
				PickNormalIdle();
			else
				PlayAnimation(_currentClipName);
		}

		void PlayAnimation(string clipName)
		{
			_currentClipName = clipName;
			_animation.CrossFade(clipName);
			// Waiting the full clip length means the next choice comes once the clip has played
			// through one time.
			StartCoroutine("WaitForAnim", _animation.GetClip(clipName).length);
		}

		/// <summary>
		/// Special idles and reactions play once and then fall back to a normal idle; only
		/// NormalIdle can chain into another idle choice.
		/// </summary>
		void HandleAnimationEnd()
		{
			switch (_state)
			{
				case AnimationState.NormalIdle:
					IdleTransition();
					break;
				case AnimationState.SpecialIdle:
				case AnimationState.Reaction:
					PickNormalIdle();
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		IEnumerator WaitForAnim(object value)
		{
			var seconds = (float) value;
			yield return new WaitForSeconds(seconds);
			HandleAnimationEnd();
		}

		/// <summary>
		/// No timer is restarted after the Idle1 pose, so the loop stays halted until a
		/// customization change triggers a reaction.
		/// </summary>
		void GalleryButtonPressed()
		{
			// animation interruption
			InterruptAnimTimer();
			_animation.Stop();

			// pose the avatar like the portrait pic
			_animation.Play(_idleAnimations[0]);
			_spinnableAvatar.Reset();
		}

	}
}
