/*
 * A media record whose constructor sets its type to Animation.
 */
namespace Lanvania.Interface.Media
{
	public class AnimationRecord : MediaRecord
	{
		public AnimationRecord()
		{
			MediaType = MediaType.Animation;
		}
	}
}
