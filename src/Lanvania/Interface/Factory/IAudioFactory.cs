/*
 * Creates an audio from a named media in a media set. Its type defaults to Sound.
 */
using Lanvania.Interface.Enum;
using Lanvania.Interface.Media;

namespace Lanvania.Interface.Factory
{
	public interface IAudioFactory
	{
		IAudio Create(IMediaSet mediaSet, string mediaName, AudioType audioType = AudioType.Sound);
	}
}
