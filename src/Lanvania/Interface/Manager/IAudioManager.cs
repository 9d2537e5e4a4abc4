using Lanvania.Interface.Event;
using Lanvania.Interface.Media;

namespace Lanvania.Interface.Manager
{
	public interface IAudioManager
	{
		/// <summary>Plays the audio once it is downloaded; complete once it has stopped.</summary>
		WaitEvent PlayInstruction(IAudio audio, bool interruptOthers);
		/// <summary>Stops every audio playing.</summary>
		void InterruptAllAudio();
	}
}
