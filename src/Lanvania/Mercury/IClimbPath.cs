using UnityEngine;

namespace Lanvania.Mercury
{
    /// <summary>
    /// The waypoints a climb goes through, from bottom to top.
    /// </summary>
    public interface IClimbPath
    {
        Transform[] Waypoints { get; }
    }
}
