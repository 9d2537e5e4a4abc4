/*
 * Turns a transform about its vertical axis toward a fixed target, one step per tick. It succeeds
 * once the horizontal angle between its forward direction and the direction to the target falls
 * below the tolerance, measured in radians.
 */
using Lanvania.Activities;
using Lanvania.Interface.Framework;
using Lanvania.Mercury.AI.BehaviorTree;
using Lanvania.Mercury.JungleHabitat;

using UnityEngine;

public class LookAt : Behavior
{
    private Transform _transform;
    private Transform _lookAtPoint;
    private float _lerpSpeed;
    private float _deltaTolerance;

    public LookAt(ILogger logger, string behaviorName, Transform transform, Transform lookAtPoint, float lerpSpeed = 0.1f, float deltaTolerance = 0.1f) : base(logger, behaviorName)
    {
        _transform = transform;
        _lookAtPoint = lookAtPoint;
        _lerpSpeed = lerpSpeed;
        _deltaTolerance = deltaTolerance;
    }

    protected override Status Update()
    {
        if (LookingAt(_lookAtPoint.position))
        {
            return Status.Success;
        }
        else
        {
            RotateTowards(_lookAtPoint.position);
            return Status.Running;
        }
    }

    protected override void OnInitialize()
    {
    }

    protected override void OnTerminate()
    {
    }

    private void RotateTowards(Vector3 point)
    {
        // Making sure we don't take the y magnitude into account.
        Vector3 position = new Vector3(point.x, _transform.forward.y + _transform.position.y, point.z);

        // This moves a point one unit ahead toward the target at the same height. With a lerpSpeed
        // of 0.1, each tick covers 10% of that gap, so the turn slows as it nears the target.
        Vector3 lookTarget = Vector3.Lerp(_transform.position + _transform.forward, position, _lerpSpeed);

        _transform.LookAt(lookTarget);
    }

    private bool LookingAt(Vector3 point)
    {
        // Heights are dropped from both vectors, so only the turn about the vertical axis counts.
        Vector2 lookingVector = new Vector2(point.x - _transform.position.x, point.z - _transform.position.z).normalized;
        Vector2 forward = new Vector2(_transform.forward.x, _transform.forward.z).normalized;

        float dotProduct = Vector2.Dot(lookingVector, forward);

        // The clamp keeps Acos in its domain when rounding pushes the dot product just past 1 or
        // -1. The default tolerance of 0.1 radians is about 5.7 degrees.
        float delta = Mathf.Abs(Mathf.Acos(Mathf.Clamp(dotProduct, -1f, 1f)));

        return delta < _deltaTolerance;
    }
}
