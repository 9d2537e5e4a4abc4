/*
 * A media record whose constructor sets its type to AssetBundle.
 */
namespace Lanvania.Interface.Media
{
	public class AssetBundleRecord : MediaRecord
	{
		public AssetBundleRecord()
		{
			MediaType = MediaType.AssetBundle;
		}
	}
}
