using Lanvania.Interface.Media;

namespace Assets.Source.Framework.Downloads
{
	/// <summary>
	/// Lists the media files kept in the local media folder.
	/// </summary>
	public class CacheListProvider : ICacheListProvider
	{
	}
}
