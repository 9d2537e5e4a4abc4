/*
 * Drives the monkey through a tire-swing animation on the hut chosen in the shared context, moving
 * its transform along with the swing. OnInitialize starts the monkey's TireSwing animation, looks
 * up the hut, the hut's Animator and two child transforms, and raises the swing-started event.
 * Update then reads the animation's normalized time each tick to ease the monkey onto the swing's
 * hand target, hold it there while the swing plays, and ease it toward the jump-off point.
 * EndSwing restores the character controller and stops the audio, and OnTerminate raises the
 * swing-ended event. TireSwingFinished lets another node check whether a swing is under way.
 */
using Lanvania.Activities;
using Lanvania.Common.Extensions;
using Lanvania.Interface.Framework;
using Lanvania.Mercury;
using Lanvania.Mercury.AI.BehaviorTree;
using Lanvania.Mercury.JungleHabitat;

using System;

using UnityEngine;

/// <summary>
/// The monkey jumps onto the chosen hut's tire swing, swings along with it and jumps off again.
/// </summary>
public class DoTireSwing : Behavior
{
    /// <summary>
    /// Normalized-time marks within the TireSwing state: from 0.08 to 0.172 the monkey eases onto
    /// the swing, from 0.172 to 0.8325 it is held on it, and after 0.8325 it eases toward the
    /// jump-off point.
    /// </summary>
    private const float JUMP_START_TIME = 0.08f;
    private const float SWING_START_TIME = 0.172f;
    private const float JUMP_OFF_TIME = 0.8325f;

    private Animator _monkeyAnimator;
    private Animator _swingAnimator;
    private Transform _transform;
    private GameObject _hut;
    private Transform _swingTarget;
    private Transform _jumpOffTarget;
    private bool _swingStarted;
    private bool _enteredMyState;
    private IEventBus _eventBus;
    private AudioSource _interactionAudioSource;
    private AudioClip _audioClip;

    private bool _tireSwingFinished;

    private string _tireSwing = MonkeyAnimations.TireSwing.ToString();
    // Needed for re-enabling when this behavior ends.
    private CharacterController _characterController;

    public DoTireSwing(ILogger logger, string behaviorName,
                       CharacterController characterController,
                       Animator monkeyAnimator,
                       Transform transform,
                       IEventBus eventBus,
                       AudioSource interactionAudioSource,
                       AudioClip audioClip) : base(logger, behaviorName)
    {
        _characterController = characterController;
        // Starts true so that, before any run, TireSwingFinished reports that no swing is under
        // way.
        _tireSwingFinished = true;
        _monkeyAnimator = monkeyAnimator;
        _transform = transform;
        _eventBus = eventBus;
        _interactionAudioSource = interactionAudioSource;
        _audioClip = audioClip;
        // The sound loops, so it keeps playing until EndSwing stops it.
        _interactionAudioSource.loop = true;
        _interactionAudioSource.rolloffMode = AudioRolloffMode.Linear;
    }

    public bool TireSwingFinished
    {
        get
        {
            // While a swing is under way, reading this marks the behavior as initialized, so a
            // following Tick goes straight to Update instead of rerunning OnInitialize and
            // restarting the animation.
            if (!_tireSwingFinished)
            {
                _initialized = true;
            }
            return _tireSwingFinished;
        }
    }

    protected override void OnInitialize()
    {
        _tireSwingFinished = false;
        _monkeyAnimator.CrossFade(_tireSwing, 0.1f, 0, 0f);

        _hut = null;
        if (Context.ContainsKey(MonkeyContextKeys.ChosenHut_GameObject.ToString()))
        {
            _hut = (GameObject)Context[MonkeyContextKeys.ChosenHut_GameObject.ToString()];
        }

        if (_hut == null)
        {
            // Without a chosen hut the lookups below are skipped, and Update fails on the null
            // hut.
            return;
        }

        _swingStarted = false;

        _eventBus.OnMonkeySwingStarted.RaiseEvent(null, new EventArgs());

        _enteredMyState = false;
        _swingAnimator = _hut.GetComponent<Animator>();
        // Both paths are relative to the hut; if Find returns null, Update ends the swing and
        // fails.
        _swingTarget = _hut.transform.Find("joint4/joint5/joint6/SwingHandTarget");
        _jumpOffTarget = _hut.transform.Find("JumpStartPosition");
    }

    protected override Status Update()
    {
        if (_hut == null || _swingTarget == null || _jumpOffTarget == null || _swingAnimator == null)
        {
            // Ending the swing here re-enables the character controller, so a failed run never
            // leaves it disabled.
            EndSwing();
            return Status.Failure;
        }

        AnimatorStateInfo stateInfo = _monkeyAnimator.GetCurrentAnimatorStateInfo(0);
        // Normalized time is only read once the animator reports TireSwing. During the cross-fade,
        // the current state is still the previous animation.
        if (stateInfo.IsName(_tireSwing))
        {
            _enteredMyState = true;
        }

        if (_enteredMyState)
        {

            // The bounds are exclusive, so a frame whose time lands exactly on a mark moves the
            // monkey in no branch.
            if (JUMP_START_TIME < stateInfo.normalizedTime && stateInfo.normalizedTime < SWING_START_TIME)
            {
                // Disable character controller until it is done being clamped to the tire.
                _characterController.enabled = false;
                // A factor of 0.15 closes 15% of the remaining gap each tick. For example, a gap
                // of 1.0 becomes 0.85, then 0.7225.
                _transform.position = Vector3.Lerp(_transform.position, _swingTarget.position, 0.15f);
                _transform.rotation = Quaternion.Lerp(_transform.rotation, _swingTarget.rotation, 0.15f);
            }
            else if (SWING_START_TIME < stateInfo.normalizedTime && stateInfo.normalizedTime < JUMP_OFF_TIME)
            {
                _transform.position = _swingTarget.position;
                _transform.rotation = _swingTarget.rotation;

                // The hut's Swing animation and the audio start only on the first tick inside the
                // hold window.
                if (!_swingStarted)
                {
                    _swingAnimator.Play("Swing", 0, 0f);

                    if (_interactionAudioSource != null)
                    {
                        _interactionAudioSource.clip = this._audioClip;
                        _interactionAudioSource.Play();
                    }
                    _swingStarted = true;
                }
            }
            else if (JUMP_OFF_TIME < stateInfo.normalizedTime)
            {
                _transform.position = Vector3.Lerp(_transform.position, _jumpOffTarget.position, 0.15f);
                _transform.rotation = Quaternion.Lerp(_transform.rotation, _jumpOffTarget.rotation, 0.15f);
            }

            // Success comes once the state passes 0.99 of its length.
            if (stateInfo.normalizedTime > 0.99f)
            {
                EndSwing();
                return Status.Success;
            }
        }

        return Status.Running;
    }

    private void EndSwing()
    {
        _characterController.enabled = true;
        if (_interactionAudioSource != null)
        {
            _interactionAudioSource.Stop();
        }
        // Marks the swing as done, so FinishSwinging fails instead of ticking this behavior again.
        _tireSwingFinished = true;
    }

    protected override void OnTerminate()
    {
        // Runs on every reset, whether Update returned success or failure.
        _eventBus.OnMonkeySwingEnded.RaiseEvent(null, new EventArgs());
    }
}
