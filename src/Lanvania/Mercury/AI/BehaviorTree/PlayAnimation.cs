/*
 * Cross-fades an Animator to a named state on layer 0, then reports Running until that state has
 * been entered and has played long enough. Audio given through SetInteractionAudio starts on the
 * first tick the state is seen, and OnTerminate stops the source.
 */
using Lanvania.Interface.Framework;
using UnityEngine;

namespace Lanvania.Mercury.AI.BehaviorTree
{
	public class PlayAnimation : Behavior
	{
		private readonly Animator _animator;
		private readonly string _stateName;

		private AudioSource _interactionAudioSource = null;
		private readonly string _fullName;
		private readonly int _timesToPlay;
		private readonly float _exitTime;
		private bool _enteredMyState;
		private AudioClip _interactionAudio;


		public PlayAnimation(ILogger logger,
							 string behaviorName,
							 Animator animator,
							 string animationName,
							 AudioSource interactionAudioSource,
							 int timesToPlay = 1,
							 float exitTime = 0.9f,
		                     string layerName = "Base Layer") : base(logger, behaviorName)
		{
			_animator = animator;
			_stateName = animationName;
			_interactionAudioSource = interactionAudioSource;
			// Update checks IsName against this layer-qualified form; with the default layer, an
			// animation named "Wave" gives "Base Layer.Wave".
			_fullName = layerName + '.' + animationName;
			_timesToPlay = timesToPlay;
			_exitTime = exitTime;
		}

		public void SetInteractionAudio(AudioClip interactionAudio)
		{
			_interactionAudio = interactionAudio;
		}

		protected override void OnInitialize()
		{
			_animator.CrossFade(_stateName, 0.05f, 0, 0);
			// The name is lowercased first, so "SitDown" or "sit_idle" both set the flag to true.
			Context[MonkeyContextKeys.SittingDown_Bool.ToString()] = _stateName.ToLower().Contains("sit");
			_enteredMyState = false;
		}

		protected override Status Update()
		{
			Status status = Status.Running;
			AnimatorStateInfo stateInfo = _animator.GetCurrentAnimatorStateInfo(0);
			if (stateInfo.IsName(_fullName))
			{
				if (!_enteredMyState && _interactionAudio != null && (_interactionAudioSource != null))
				{
					_interactionAudioSource.Stop();
					_interactionAudioSource.clip = _interactionAudio;
					_interactionAudioSource.Play();
				}

				_enteredMyState = true;
			}

			// normalizedTime counts whole loops, so with _timesToPlay 2 and _exitTime 0.9 success
			// needs normalizedTime above 1.9, that is 90% into the second play.
			if (_enteredMyState && (stateInfo.normalizedTime - _timesToPlay + 1) > _exitTime)
			{
				status = Status.Success;
			}

			return status;
		}

		protected override void OnTerminate()
		{
			if (_interactionAudioSource != null)
			{
				_interactionAudioSource.Stop();
			}
		}
	}
}
