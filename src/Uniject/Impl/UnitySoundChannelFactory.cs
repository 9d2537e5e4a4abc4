/*
 * Builds a sound channel on a new game object for a clip; when the clip is not a UnityAudioClip,
 * the channel gets a null clip instead.
 */
using System.Collections.Generic;
using Lanvania.Activities.Media.AudioFiles;
using Lanvania.Interface.Media;
using Lanvania.Interface.Primitives;

namespace Uniject.Impl
{
	public class UnitySoundChannelFactory : ISoundChannelFactory
	{
		public ISoundChannel Create(IAudioClip clip, List<CuePoint> cuePoints)
		{
			var unityClip = clip as UnityAudioClip;
			return new UnitySoundChannel(new UnityGameObject(), unityClip == null ? null : unityClip.Clip, cuePoints);
		}
	}
}
