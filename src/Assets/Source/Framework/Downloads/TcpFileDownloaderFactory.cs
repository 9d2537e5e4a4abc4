using Lanvania.Interface.Media;

namespace Assets.Source.Framework.Downloads
{
	/// <summary>
	/// Creates the downloaders of the bulk media download, over TCP.
	/// </summary>
	public class TcpFileDownloaderFactory : IFileDownloaderFactory
	{
	}
}
