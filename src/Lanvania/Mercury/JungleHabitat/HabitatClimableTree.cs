/*
 * DESCRIPTION:
 *   Is a HabitatPlaceableItem with functions for climbing.
 */

using System;
using System.Collections.Generic;
using Lanvania.Interface.Framework;
using Lanvania.Interface.Primitives;
using Lanvania.Mercury.Utility;
using UnityEngine;
using Zenject;

namespace Lanvania.Mercury.JungleHabitat
{
	/// <summary>
	/// Registered with the tree manager while the item is static and unregistered while it is
	/// dragged or disposed. Its climb path is built from named child objects on first use.
	/// </summary>
	public class HabitatClimableTree : HabitatPlaceableItem, IClimbable
	{
		private IClimbPath _climbPath;
		private IClimbableTreeManager _treeManager;
		private bool _destroyed;
		private float _groundHeight;
		
		public HabitatClimableTree(IEventBus eventBus, IInput input, Utilities utilities, IAnalytics analytics, IPlaceableItemsManager placeableItemsManager, ILogger logger, IMonoBehaviourHookFactory hookFactory, IStorePrefabFactory prefabFactory, IPlaceableItemFactory factory, PlaceableType placeableType, Vector3 startPosition, Quaternion startRotation, Vector3 startScale, IClimbableTreeManager treeManager, ISellbackManager sellbackManager, [Inject("Store")] IItemManager itemManager, [Inject("Customizer")] ActivatableAction customizerOpenAction, IRewardGameTimer rewardGameTimer) : base(eventBus, input, utilities, analytics, placeableItemsManager, logger, hookFactory, prefabFactory, factory, placeableType, startPosition, startRotation, startScale, sellbackManager, itemManager, customizerOpenAction, rewardGameTimer)
		{
			_treeManager = treeManager;
		}

		public bool CurrentlyClimbable 
		{
			get
			{
				// A tree is climbable only when not being dragged and not yet disposed.
				return Placed && !_destroyed;
			}
		}
		
		public IClimbPath ClimbPath
		{
			get
			{
				// The path is cached after it is first built. If no child is named ClimbPath, it
				// stays null, and every access searches the children again.
				if (_climbPath == null)
					BuildClimbPath();

				return _climbPath;
			}
		}

        public float TrunkRadius 
		{
			get
			{
				return 0.3f;
			}
		}

		public override void DisposeForRealzz()
		{
			// The item is marked destroyed before unregistering, so CurrentlyClimbable is already
			// false by the time the manager is told.
			_destroyed = true;
			_treeManager.UnRegister(this);
			base.DisposeForRealzz();
		}

		private void BuildClimbPath()
		{			
			for (int i = 0; i < this.GameObject.transform.childCount; i++)
			{
				// If several children are named ClimbPath, the last one found wins.
				if (this.GameObject.transform.GetChild(i).name == "ClimbPath")
				{
					_climbPath = ParseClimbPath(this.GameObject.transform.GetChild(i).gameObject);
				}
            }
		}

        private IClimbPath ParseClimbPath(GameObject gameObject)
        {
	        // A ground height of 0 counts as not yet looked up. If the ground sits at y = 0 or is
	        // not found, the search repeats on every parse.
	        if (_groundHeight == 0f)
	        {
		        var groundGameObject = GameObject.Find("JungleHab_Ground");
		        if (groundGameObject != null)
		        {
			        _groundHeight = groundGameObject.transform.position.y;
		        }
	        }
	        
            List<Transform> waypoints = new List<Transform>();

            for (int i = 0; i < gameObject.transform.childCount; i++)
            {
                Transform waypoint = gameObject.transform.GetChild(i);

                if (waypoint.name == "Waypoint")
                {
	                // Only waypoints strictly above the ground are kept. A waypoint at ground
	                // level or below is dropped.
	                if (waypoint.position.y > _groundHeight)
	                {
		                waypoints.Add(waypoint);
	                }
                }
            }

            // The waypoints are sorted bottom to top, so the path starts at the lowest point.
            waypoints.Sort(CompareByY);
            return new ClimbPath(waypoints);
        }

        /// <summary>
        /// Returns -1 when a is lower than b, 0 when their heights are equal and 1 otherwise.
        /// </summary>
        private int CompareByY(Transform a, Transform b)
        {
            if (a.position.y < b.position.y)
            {
                return -1;
            }
            else
            {
	            if (a.position.y.Equals(b.position.y))
	            {
		            return 0;
	            }
            }

            return 1;

        }

		protected override void SwitchToDynamic()
		{
			base.SwitchToDynamic();
			// While dragged as a dynamic object, the tree is taken off the manager's list.
			_treeManager.UnRegister(this);
		}
		
		protected override void SwitchToStatic()
		{
			base.SwitchToStatic();
			// Whenever the item settles into its static object, the tree is added back.
			_treeManager.Register(this);
		}
	}
}
