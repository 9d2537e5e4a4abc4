/*
 * A condition node that succeeds when the animator's layer 0 is in one of a fixed set of states.
 * The constructor keeps only those of the given state names that contain the substring, ignoring
 * case. Update then tests the current state against that filtered list.
 */
using Lanvania.Activities;
using Lanvania.Interface.Framework;
using Lanvania.Mercury.AI.BehaviorTree;
using System.Collections.Generic;

using UnityEngine;

namespace Lanvania.Mercury
{
    // Checks if a Animator is currently in a animation state that contains some specified substring.
    public class AnimationNameContains : Behavior
    {
        private Animator _animator;
        private string _substring;
        private string[] _statesToCheck;

        public AnimationNameContains(ILogger logger, string behaviorName, Animator animator, string substring, string[] animationStates) : base(logger, behaviorName)
        {
            _animator = animator;
            // Both sides are lowered, so the match ignores case. For example, "play" keeps
            // "PianoPlay1" and "DRUMPLAY" but drops "Idle".
            _substring = substring.ToLower();
            List<string> statesToCheck = new List<string>();
            foreach (string state in animationStates)
            {
                if(state.ToLower().Contains(_substring))
                {
                    statesToCheck.Add(state);
                }
            }
            _statesToCheck = statesToCheck.ToArray();
        }

        protected override void OnInitialize()
        {
        }

        protected override Status Update()
        {
            var animatorInfo = _animator.GetCurrentAnimatorStateInfo(0);


            // If no state name matched in the constructor, the list is empty and every tick fails.
            foreach (var state in _statesToCheck)
            {
                if (animatorInfo.IsName(state))
                {
                    return Status.Success;
                }
            }

            return Status.Failure;
        }

        protected override void OnTerminate()
        {
        }
    }
}
