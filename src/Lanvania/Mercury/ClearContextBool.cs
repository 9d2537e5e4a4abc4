/*
 * An action node that sets a context key to false. It succeeds only if the key already exists and
 * fails otherwise.
 */
using Lanvania.Activities;
using Lanvania.Interface.Framework;
using Lanvania.Mercury.AI.BehaviorTree;

using UnityEngine;

namespace Lanvania.Mercury
{
    // Sets a bool in the context to false. Returns "Success" if it exists and "Failure" otherwise.
    public class ClearContextBool : Behavior
    {
        private string _boolName;

        public ClearContextBool(ILogger logger, string behaviorName, string boolName) : base(logger, behaviorName)
        {
            _boolName = boolName;
        }

        protected override Status Update()
        {
            if (Context == null)
            {
                return Status.Failure;
            }

            // Only an existing key is overwritten; a missing key is not created.
            if (!Context.ContainsKey(_boolName))
            {
                return Status.Failure;
            }

            Context[_boolName] = false;
            return Status.Success;
        }

        protected override void OnInitialize()
        {
        }

        protected override void OnTerminate()
        {
        }
    }
}
