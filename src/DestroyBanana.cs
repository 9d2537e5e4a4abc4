/*
 * Removes the banana chosen earlier in the shared context from the context's banana list and then
 * destroys its object. Update does all the work in one tick and always reports success.
 */
using Lanvania.Activities;
using Lanvania.Interface.Framework;
using Lanvania.Mercury;
using Lanvania.Mercury.AI.BehaviorTree;
using Lanvania.Mercury.Extensions;
using Lanvania.Mercury.JungleHabitat;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
///  A behavior that returns success and destroys the chosen banana, removing it from the context's banana list.
/// </summary>
public class DestroyBanana : Behavior
{
    /// <summary>
    /// Just the constructor.
    /// </summary>
    public DestroyBanana(ILogger logger, string behaviorName) : base(logger, behaviorName)
    {
    }

    protected override Status Update()
    {
        GameObject objectToDestroy = Context[MonkeyContextKeys.ChosenBanana_GameObject.ToString()] as GameObject;
        List<GameObject> bananas = Context[MonkeyContextKeys.Bananas_ListGameObject.ToString()] as List<GameObject>;
        // The banana is dropped from the list before it is destroyed, so later picks over the same
        // list never see it; if it is not in the list, Remove does nothing.
        bananas.Remove(objectToDestroy);

        // Objects carrying a HabitatPlaceableItem hook are removed through its own DestroyItem;
        // any other object is destroyed directly by Unity.
        HabitatPlaceableItem placeableItem = objectToDestroy.GetHookReceiver<HabitatPlaceableItem>();
        if (placeableItem != null)
        {
            placeableItem.DestroyItem();
        }
        else
        {
            UnityEngine.Object.Destroy(objectToDestroy);
        }

        return Status.Success;
    }

    protected override void OnInitialize()
    {
    }

    protected override void OnTerminate()
    {
    }
}
