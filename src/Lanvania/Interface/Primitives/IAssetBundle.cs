/*
 * An asset bundle that can be unloaded, optionally together with its loaded objects.
 */
namespace Lanvania.Interface.Primitives
{
	public interface IAssetBundle
	{
		void Unload(bool unloadAllLoadedObjects);
	}
}
