using System;
using UnityEngine;

namespace Lanvania.Mercury
{
    /// <summary>
    /// A node whose object can be swapped for another one in its place.
    /// </summary>
    public interface ISwappableGameObject
    {
        event Action GameObjectSwapped;
        Transform Node { get; }
        GameObject GetGameObject();
        void SwapGameObject(GameObject newGameObject);
    }
}
