/*
 * Makes a store item's scene object from a prefab name.
 */
using UnityEngine;
namespace Lanvania.Mercury
{
    public interface IStorePrefabFactory
    {
        GameObject CreateItemGameObject(string prefabName);
    }
}
