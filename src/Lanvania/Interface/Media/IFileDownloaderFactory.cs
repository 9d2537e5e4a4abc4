namespace Lanvania.Interface.Media
{
	/// <summary>
	/// Creates the downloaders of the bulk media download.
	/// </summary>
	public interface IFileDownloaderFactory
	{
	}
}
