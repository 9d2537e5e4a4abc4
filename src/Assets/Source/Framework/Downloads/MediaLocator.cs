using Lanvania.Interface.Media;

namespace Assets.Source.Framework.Downloads
{
	/// <summary>
	/// Finds where a media file is, locally or on a media server.
	/// </summary>
	public class MediaLocator : IMediaLocator
	{
	}
}
