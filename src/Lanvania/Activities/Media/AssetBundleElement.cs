/*
 * Wraps a loaded asset bundle together with its name. Dispose calls Unload(true) and UnloadBundle
 * calls Unload(false); either one sets the disposed flag, so any later Dispose does nothing.
 */
using Lanvania.Interface.Media;
using Lanvania.Interface.Primitives;

namespace Lanvania.Activities.Media
{
	public class AssetBundleElement : MediaElement
	{
		private bool _disposed;

		public AssetBundleElement(IAssetBundle assetBundle, string name)
		{
			AssetBundle = assetBundle;
			Name = name;
		}

		public IAssetBundle AssetBundle { get; protected set; }
		public string Name { get; private set; }

		protected override void Dispose(bool disposing)
		{
			if (_disposed)
			{
				return;
			}
			if (disposing)
			{
				AssetBundle.Unload(true);
			}
			_disposed = true;
		}

		public void UnloadBundle()
		{
			AssetBundle.Unload(false);
			_disposed = true;
		}
	}
}
