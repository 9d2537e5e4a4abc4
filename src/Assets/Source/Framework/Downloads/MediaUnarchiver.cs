using Lanvania.Interface.Media;

namespace Assets.Source.Framework.Downloads
{
	/// <summary>
	/// Unpacks downloaded media archives into the local media folder.
	/// </summary>
	public class MediaUnarchiver : IMediaUnarchiver
	{
	}
}
