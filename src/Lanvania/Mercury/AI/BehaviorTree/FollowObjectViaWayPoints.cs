using Lanvania.Interface.Framework;
using Lanvania.Mercury.JungleHabitat;
using Lanvania.Unity3D.SimplyAStar;
using UnityEngine;

namespace Lanvania.Mercury.AI.BehaviorTree
{
    public class FollowObjectViaWayPoints : RunToLocationViaWaypoints
    {
        private const float REACTION_TIME = 0.2f;

        private GameObject _objectToFollow;
        private Vector3 _objectLastPosition;
        // traveledLastFrame, used in estimating where the object is heading next.
        private Vector3 _travelledLastFrame;
        private bool _objectStopped;

        // Since agents do not seem to have reactions to objects, so we fake it with a timer.
        private float _reactionTimer;
        private bool _restingPlacePathCalculated;

        private bool _animationStarted;

        public FollowObjectViaWayPoints(ILogger logger, string behaviorName, Animator animator, ICharacterMover mover, IPathFinder pathFinder) : base(logger, behaviorName, animator, mover, pathFinder)
        {

        }

        protected override void OnInitialize()
        {
            _objectToFollow = (GameObject)Context[MonkeyContextKeys.ObjectToFollow_GameObject.ToString()];
            if (_objectToFollow == null)
            {
                return;
            }

            // When set to zero, the follower agent does a pop snap to the object sometimes if the monkey startes
            // following at the same time the bananas spilled.
            _objectLastPosition = Vector3.zero;

            _reactionTimer = 0.0f;

            _animationStarted = false;
        }

        protected override Status Update()
        {
            if (_objectToFollow == null)
            {
                return Status.Failure;
            }

            // Simulating a reaction time component for the follower.
            _reactionTimer += Time.deltaTime;
            // For the first 0.2 seconds the follower only records the object's position, so there
            // is a valid previous position before any prediction.
            if (_reactionTimer < REACTION_TIME)
            {
                _objectStopped = false;
                // Just update the last position since there is no way to tell what direction it's going or where
                // it sill stop.
                _objectLastPosition = _objectToFollow.transform.position;
                _restingPlacePathCalculated = false;
                return Status.Running;
            }

            // Start the run animation accordingly -- fixes problem when a banana is hit and the monkey does
            // not begin to run in the follow behavior when the single point run behavior was exited.
            if (!_mover.AtIgnoreY(_objectToFollow.transform.position, 0f) && !_animationStarted)
            {
                _animationStarted = true;
                _animator.CrossFade(MonkeyAnimations.Running.ToString(), 0.1f, 0, 0f);
            }

            // Estimate where it's going relative to its speed last frame.
            _travelledLastFrame = _objectToFollow.transform.position - _objectLastPosition;
            // if moving then calculate a predicted path.
            _objectStopped = new Vector2(_travelledLastFrame.x, _travelledLastFrame.z).magnitude < 0.01f;
            _objectLastPosition = _objectToFollow.transform.position;
            if (!_objectStopped)
            {
                _restingPlacePathCalculated = false;

                // Estimating how long it should take to get to the destination of the object.
                float secondsToDestination = (_mover.Transform.position - _objectToFollow.transform.position).magnitude;
                // With both speeds at zero this divides by zero, which the NaN check below
                // catches.
                secondsToDestination /= _travelledLastFrame.magnitude / Time.deltaTime + _mover.Velocity.magnitude; // The higher value of the two will be the closest estimation.
                Vector3 destination = _travelledLastFrame * secondsToDestination + _objectToFollow.transform.position;
                if (float.IsNaN(destination.x) ||
                    float.IsNaN(destination.y) ||
                    float.IsNaN(destination.z))
                {
                    _logger.Error("The object to follow has an invalid estimated position (NaN).");
                    destination = _objectLastPosition;
                }

                // the y will be of the monkey itself.
                destination = new Vector3(destination.x, _mover.Transform.position.y, destination.z);
                CalculatePath(destination);
            }
            else
            {
                // Only calculate the path to the last position once per stop.
                if (!_restingPlacePathCalculated)
                {
                    _restingPlacePathCalculated = true;
                    // The last position the object was at last frame.
                    CalculatePath(new Vector3(_objectLastPosition.x, _mover.Transform.position.y, _objectLastPosition.z));
                }
            }

            // Reaching the path's end only ends the follow if the object has stopped; otherwise
            // the chase keeps running.
            Status status = base.Update();
            if (status == Status.Success)
            {
                if (_objectStopped)
                {
                    return Status.Success;
                }
                else
                {
                    return Status.Running;
                }
            }
            return status;
        }
    }
}
