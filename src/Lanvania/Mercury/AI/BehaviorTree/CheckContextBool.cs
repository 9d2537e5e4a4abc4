/*
 * A condition node that succeeds only when the shared context holds the configured key with a
 * value of true. A missing context, a missing key or a false value all fail.
 */
using Lanvania.Activities;
using Lanvania.Interface.Framework;

using UnityEngine;

namespace Lanvania.Mercury.AI.BehaviorTree
{
    // Checks a bool in the context. Returns "Success" if it exists and is true, and "Failure" otherwise.
    public class CheckContextBool : Behavior
    {
        private string _boolName;

        public CheckContextBool(ILogger logger, string behaviorName, string boolName) : base(logger, behaviorName)
        {
            _boolName = boolName;
        }

        protected override Status Update()
        {
            if (Context == null)
            {
                return Status.Failure;
            }

            if (!Context.ContainsKey(_boolName))
            {
                return Status.Failure;
            }

            // The stored value is unboxed as a bool, so the key has to hold a bool.
            if ((bool)Context[_boolName] == true)
            {
                return Status.Success;
            }
            else
            {
                return Status.Failure;
            }
        }

        protected override void OnInitialize()
        {
        }

        protected override void OnTerminate()
        {
        }
    }
}
