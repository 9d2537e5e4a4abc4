using Lanvania.Interface.Media;

namespace Assets.Source.Framework.Downloads
{
	/// <summary>
	/// Shows the progress of the bulk media download.
	/// </summary>
	public class DownloadMediaView : IDownloadMediaView
	{
	}
}
