/*
 * Spawns a throwable banana from the asset loader's prefab and attaches an out-of-bounds destroy
 * hook to it.
 */
using UnityEngine;

namespace Lanvania.Mercury
{
    public class LaunchableBananaFactory : ILaunchableBananaFactory
    {
        private IAssetLoader _assetLoader;
        private IMonoBehaviourHookFactory _hookFactory;

        public LaunchableBananaFactory(IAssetLoader assetLoader, IMonoBehaviourHookFactory hookFactory)
        {
            _assetLoader = assetLoader;
            _hookFactory = hookFactory;
        }

        public GameObject Create()
        {
            // Each call makes a new instance, and the returned object already carries its
            // DestroyIfOutOfBounds hook.
            var bananaObject = Object.Instantiate(_assetLoader.ThrowableBananaPrefab);
            DestroyIfOutOfBounds hook = new DestroyIfOutOfBounds(bananaObject);
            _hookFactory.Create(hook, bananaObject);

            return bananaObject;
        }
    }
}
