using System;
using System.Collections.Generic;
using UnityEngine;

namespace Lanvania.Unity3D.SimplyAStar
{
    /// <summary>
    /// Finds a path of waypoints between two points.
    /// </summary>
    public interface IPathFinder
    {
        /// <summary>
        /// The waypoints of the last path found, in order; the last one is the end point.
        /// </summary>
        List<Vector3> Path { get; }

        /// <summary>
        /// Finds a path and calls <paramref name="pathSet"/> with whether one was found.
        /// </summary>
        void FindPath(Vector3 start, Vector3 end, Action<bool> pathSet);
    }
}
