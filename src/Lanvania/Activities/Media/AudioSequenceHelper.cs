using System.Collections.Generic;
using Lanvania.Interface.Media;

namespace Lanvania.Activities.Media
{
	public static class AudioSequenceHelper
	{
		/// <summary>
		/// The audio records of the audio's media name in its media set: the record itself, null
		/// when the set has no audio of that name.
		/// </summary>
		public static IEnumerable<AudioRecord> GetAudioRecords(Audio audio)
		{
			yield return audio.MediaSet == null ? null : audio.MediaSet.GetMediaRecord(audio.AudioName) as AudioRecord;
		}
	}
}
