namespace Lanvania.Interface.Media
{
	/// <summary>
	/// Lists the media files kept in the local media folder.
	/// </summary>
	public interface ICacheListProvider
	{
	}
}
