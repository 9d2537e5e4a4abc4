/*
 * A media record whose constructor sets its type to Audio.
 */
namespace Lanvania.Interface.Media
{
	public class AudioRecord : MediaRecord
	{
		public AudioRecord()
		{
			MediaType = MediaType.Audio;
		}
	}
}
