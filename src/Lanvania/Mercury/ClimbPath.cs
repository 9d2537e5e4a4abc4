/*
 * Keeps waypoints in an array copied from the given list, so later changes to the list do not
 * reach it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Lanvania.Mercury
{
    public class ClimbPath : IClimbPath
    {
        public ClimbPath(List<Transform> waypoints)
        {
            Waypoints = waypoints.ToArray();
        }

        public Transform[] Waypoints { get; private set; }
    }
}
