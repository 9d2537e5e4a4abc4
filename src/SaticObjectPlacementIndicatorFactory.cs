/*
 * Turns an indicator GameObject into a JungleHabitatPlacementIndicator around its first child
 * whose name matches a PlaceableType. It logs an error and returns null when no child matches. The
 * indicator's collider and the particle renderers outside that child go into the result, which is
 * then passed to the hook factory.
 */
using System;
using Lanvania.Mercury;
using Lanvania.Mercury.JungleHabitat;
using UnityEngine;

public class SaticObjectPlacementIndicatorFactory : ISaticObjectPlacementIndicatorFactory
{
	private IEventBus _eventBus;
	private IMonoBehaviourHookFactory _hookFactory;
	private static GameObject _parentNode;
	private Lanvania.Interface.Framework.ILogger _logger;

	public SaticObjectPlacementIndicatorFactory(IEventBus eventBus, IMonoBehaviourHookFactory hookFactory, Lanvania.Interface.Framework.ILogger logger)
	{
		_eventBus = eventBus;
		_hookFactory = hookFactory;
		_logger = logger;
	}

	public IJungleHabitatPlacementIndicator Create(GameObject indicatorGameObject)
	{
		GameObject staticObject = null;

		//find the static object as a child named as PlaceableType
		foreach (var placeableType in Enum.GetValues(typeof(PlaceableType)))
		{
			// Transform.Find with a plain name looks only at direct children; enum order decides
			// which match wins when several exist.
			Transform childTransform = indicatorGameObject.transform.Find(placeableType.ToString());

			if (childTransform != null)
			{
				staticObject = childTransform.gameObject;
				break;
			}
		}

		if (staticObject == null)
		{
			_logger.Error("No Static Object was associated with " + indicatorGameObject.name);
			return null;
		}

		//set up the static object
		var childCollider = indicatorGameObject.GetComponent<Collider>();
		var childRenderers = new System.Collections.Generic.List<Renderer>();

		foreach (ParticleSystemRenderer r in indicatorGameObject.GetComponentsInChildren<ParticleSystemRenderer>())
		{
			// IsChildOf is true for the static object itself and its descendants, so only particle
			// renderers outside it are collected.
			if (!r.transform.IsChildOf(staticObject.transform))
			{
				childRenderers.Add(r);
			}
		}

		// Parse cannot fail here, because the child was found by an exact match with a
		// PlaceableType name.
		PlaceableType staticObjectType = (PlaceableType)Enum.Parse(typeof(PlaceableType), staticObject.name);
		var result = new JungleHabitatPlacementIndicator(staticObject, childCollider, indicatorGameObject.transform, childRenderers, new Placement(staticObject.transform), staticObjectType, _eventBus);

		//hook the hookfactory
		_hookFactory.Create(result, indicatorGameObject);

		return result;
	}
}
