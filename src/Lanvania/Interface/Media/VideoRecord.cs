/*
 * A media record whose constructor sets its type to Video.
 */
namespace Lanvania.Interface.Media
{
	public class VideoRecord : MediaRecord
	{
		public VideoRecord()
		{
			MediaType = MediaType.Video;
		}
	}
}
