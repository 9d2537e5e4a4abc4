/*
 * An AudioElement made from a clip alone, with no cue points and Size 0.
 */
using Lanvania.Interface.Primitives;

namespace Lanvania.Activities.Media
{
	public class AudioRecordingElement : AudioElement
	{
		public AudioRecordingElement(IAudioClip clip) : base(clip)
		{
		}
	}
}
