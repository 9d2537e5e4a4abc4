using Lanvania.Activities;
using Lanvania.Interface.Framework;
using Lanvania.Mercury;
using Lanvania.Mercury.AI.BehaviorTree;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A behavior that picks the closest active banana and saves it in the context as the object to follow and the chosen banana.
/// </summary>
public class PickClosestBanana : Behavior
{
    private Transform _transform;

    /// <summary>
    /// The constructor requires the transform the distances are measured from.
    /// </summary>
    /// <param name="transform">The monkey transform.</param>
    public PickClosestBanana(ILogger logger, string behaviorName, Transform transform) : base(logger, behaviorName)
    {
        _transform = transform;
    }

    protected override Status Update()
    {
        List<GameObject> bananas = (List<GameObject>)Context[MonkeyContextKeys.Bananas_ListGameObject.ToString()];

        // Remove null bananas -- these could have been deleted by the player or something of that nature.
        for (int index = bananas.Count - 1; index >= 0; --index)
        {
            if (bananas[index] == null || !bananas[index].activeInHierarchy)
            {
                bananas.RemoveAt(index);
            }
        }
        // An empty list fails, so callers can branch away from chasing.
        if (bananas.Count <= 0)
        {
            return Status.Failure;
        }

        // The closest one
        float distance = Vector3.Distance(bananas[0].transform.position, _transform.position);
        GameObject closestBanana = bananas[0];
        foreach (GameObject banana in bananas)
        {
            float tempDistance = Vector3.Distance(banana.transform.position, _transform.position);
            if (tempDistance < distance)
            {
                distance = tempDistance;
                closestBanana = banana;
            }
        }

        // Writing the same banana to both keys lets the follow behavior and DestroyBanana act on
        // the same banana.
        Context[MonkeyContextKeys.ObjectToFollow_GameObject.ToString()] = closestBanana;
        Context[MonkeyContextKeys.ChosenBanana_GameObject.ToString()] = closestBanana;

        return Status.Success;
    }

    protected override void OnInitialize()
    {
    }

    protected override void OnTerminate()
    {
    }
}
