/*
 * Picks a random instrument from the context's instrument list. It stores where the monkey should
 * stand and which point it should face, then points a dynamic animation node at the matching play
 * animation. Names containing "Piano" get one of several piano animations chosen at random. Names
 * containing "Bongo" get the bongo animation. Any other name, or an instrument without a
 * PlayerPosition child, fails with a warning.
 */
using Lanvania.Activities;
using Lanvania.Interface.Factory;
using Lanvania.Interface.Framework;
using Lanvania.Mercury.AI.BehaviorTree;

using System.Collections.Generic;

using UnityEngine;

namespace Lanvania.Mercury
{
    public class PickInstrument : Behavior
    {
        // to dynamically change what animation state node it should be running.
        private IDynamic _animationNode;
        private IRandomFactory _randomFactory;
        private IBehavior _bongoAnimation;
        private IBehavior[] _pianoAnimations;

        public PickInstrument(ILogger logger,
                              string behaviorName,
                              IDynamic animationNode,
                              IRandomFactory randomFactory,
                              IBehavior bongoAnimation,
                              params IBehavior[] pianoAnimations) : base(logger, behaviorName)
        {
            _animationNode = animationNode;
            _randomFactory = randomFactory;
            _bongoAnimation = bongoAnimation;
            _pianoAnimations = pianoAnimations;
        }

        protected override void OnInitialize()
        {
        }

        protected override Status Update()
        {
            List<GameObject> instruments = (List<GameObject>)Context[MonkeyContextKeys.Instruments_ListGameObjects.ToString()];
            // An empty list fails before any random draw.
            if (instruments.Count <= 0)
            {
                return Status.Failure;
            }

            int randomIndex = _randomFactory.Next(0, instruments.Count);
            GameObject thisInstrument = instruments[randomIndex];


            // Where we will set the movement behavior for the monkey to move towards.
            Transform instrumentPoint = thisInstrument.transform.FindChild("PlayerPosition");
            // A missing stand point fails before the context is changed.
            if (instrumentPoint == null)
            {
                _logger.Warning("The instrument, " + thisInstrument.name + ", does not have a specified PlayerPosition.");
                return Status.Failure;
            }

            // The monkey faces the instrument's own position but runs to its PlayerPosition child,
            // with an offset of zero.
            Context[MonkeyContextKeys.PositionToFace_Vector3.ToString()] = thisInstrument.transform.position;
            Context[MonkeyContextKeys.RunToLocation_Vector3.ToString()] = instrumentPoint.position;
            Context[MonkeyContextKeys.RunToOffset_Float.ToString()] = 0.0f;

            // Setting the animation nodes to choose the correct animation based on instrument type.
            if (thisInstrument.name.Contains("Piano"))
            {
                // Piano animations are a random selected from a few options.
                int rand = _randomFactory.Next(0, _pianoAnimations.Length);
                // The piano animation is drawn from the params array given to the constructor.
                _animationNode.SetNode(_pianoAnimations[rand]);

                // Done so that the animation will play even if the instrument
                // Was just purchased
                Context[MonkeyContextKeys.InstrumentJustPurchased_Bool.ToString()] = false;

                // The InstrumentJustPurchased flag was cleared above, so the chosen animation
                // plays even for a newly bought instrument.
                return Status.Success;
            }
            else if (thisInstrument.name.Contains("Bongo"))
            {

                _animationNode.SetNode(_bongoAnimation);
                Context[MonkeyContextKeys.InstrumentJustPurchased_Bool.ToString()] = false;
                return Status.Success;
            }

            // Both name tests are case-sensitive substring checks. Piano is tested first, so a
            // name containing both words counts as a piano.
            _logger.Warning("Unexpected instrument: " + thisInstrument.name);
            return Status.Failure;
        }

        protected override void OnTerminate()
        {
        }
    }
}
