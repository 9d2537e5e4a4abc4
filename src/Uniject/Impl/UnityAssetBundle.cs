/*
 * Wraps an engine asset bundle so shared code can hold it and unload it without referring to
 * engine types.
 */
using Lanvania.Interface.Primitives;

namespace Uniject.Impl
{
	public class UnityAssetBundle : IAssetBundle
	{
		public UnityAssetBundle(UnityEngine.AssetBundle bundle)
		{
			Bundle = bundle;
		}

		public UnityEngine.AssetBundle Bundle { get; private set; }

		public void Unload(bool unloadAllLoadedObjects)
		{
			Bundle.Unload(unloadAllLoadedObjects);
		}
	}
}
