using System.Collections.Generic;
using Lanvania.Activities.Media.AudioFiles;
using Lanvania.Interface.Primitives;

namespace Lanvania.Interface.Media
{
	public interface ISoundChannelFactory
	{
		/// <summary>A channel playing the clip, with its cue points (null for none).</summary>
		ISoundChannel Create(IAudioClip clip, List<CuePoint> cuePoints);
	}
}
