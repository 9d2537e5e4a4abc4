/*
 * Instantiates a new copy of a store item's prefab, which the injected asset loader looks up by
 * name, so each call adds a separate object to the scene.
 */
using UnityEngine;

namespace Lanvania.Mercury
{
    /// <summary>
    /// Makes a copy of a store item's prefab.
    /// </summary>
    public class JungleHabitatStorePrefabFactory : IStorePrefabFactory
    {
        private readonly IAssetLoader _assetLoader;

        public JungleHabitatStorePrefabFactory(IAssetLoader assetLoader)
        {
            _assetLoader = assetLoader;
        }

        public GameObject CreateItemGameObject(string prefabName)
        {
            return Object.Instantiate(_assetLoader.StoreItem(prefabName));
        }
    }
}
