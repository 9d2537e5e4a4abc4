using Lanvania.Activities;
using Lanvania.Interface.Factory;
using Lanvania.Interface.Framework;
using Lanvania.Mercury.AI.BehaviorTree;
using System.Collections.Generic;

using UnityEngine;

namespace Lanvania.Mercury
{
    /// <summary>
    /// Selects a random hut based on the list in the Huts_ListGameObjects key and sets
    /// ChosenHut_GameObject in the context. The jump start position is also saved in to RunToLocation_Vector3.
    /// </summary>
    public class PickHut : Behavior
    {
        private IRandomFactory _randomFactory;

        /// <summary>
        /// Just the constructor.
        /// </summary>
        public PickHut(ILogger logger, string behaviorName, IRandomFactory randomFactory) : base(logger, behaviorName)
        {
            _randomFactory = randomFactory;
        }

        protected override void OnInitialize()
        {
        }

        protected override Status Update()
        {
            // The cast throws on a non-list value, and a missing key throws; only null or an empty
            // list fails quietly.
            List<GameObject> huts = (List<GameObject>)Context[MonkeyContextKeys.Huts_ListGameObjects.ToString()];

            if (huts == null || huts.Count <= 0)
            {
                return Status.Failure;
            }

            GameObject chosenHut = huts[_randomFactory.Next(huts.Count)];
            Context[MonkeyContextKeys.ChosenHut_GameObject.ToString()] = chosenHut;
            // Each hut needs a JumpStartPosition child, or this throws. A zero offset means the
            // run ends at that exact point.
            Context[MonkeyContextKeys.RunToLocation_Vector3.ToString()] = chosenHut.transform.Find("JumpStartPosition").position;

            Context[MonkeyContextKeys.RunToOffset_Float.ToString()] = 0.0f;

            return Status.Success;
        }

        protected override void OnTerminate()
        {
        }
    }
}
