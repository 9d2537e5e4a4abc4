namespace Lanvania.Interface.Media
{
	/// <summary>
	/// Shows the progress of the bulk media download.
	/// </summary>
	public interface IDownloadMediaView
	{
	}
}
