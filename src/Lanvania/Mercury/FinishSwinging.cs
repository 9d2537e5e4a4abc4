/*
 * A parent node that keeps ticking a shared DoTireSwing while a swing is under way, and fails as
 * soon as none is running.
 */
using Lanvania.Interface.Framework;
using Lanvania.Mercury.AI.BehaviorTree;

using UnityEngine;

namespace Lanvania.Mercury
{
    public class FinishSwinging : BehaviorParent
    {
        private DoTireSwing _tireSwingBehavior;

        public FinishSwinging(ILogger logger, string behaviorName, DoTireSwing tireSwingBehavior) : base(logger, behaviorName)
        {
            _tireSwingBehavior = tireSwingBehavior;
        }

        protected override void OnInitialize()
        {
        }

        protected override Status Update()
        {
            if (_tireSwingBehavior.TireSwingFinished)
            {
                return Status.Failure;
            }

            Tree.CurrentNode = _tireSwingBehavior;
            // Ticking through Tick(this) records this node as the child's parent and passes the
            // child's status back unchanged.
            return _tireSwingBehavior.Tick(this);
        }

        protected override void OnTerminate()
        {
        }
    }
}
