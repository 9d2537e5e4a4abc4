/*
 * A dictionary of audios by key that can also add an audio straight from a media name.
 */
using System.Collections.Generic;
using Lanvania.Interface.Enum;

namespace Lanvania.Interface.Media
{
	/// <summary>
	/// An activity's audios by key.
	/// </summary>
	public interface IAudioAssetManager : IDictionary<string, IAudio>
	{
		void Add(string key, string mediaName, AudioType type = AudioType.Sound, IMediaSet mediaSet = null, bool waitForDownload = true);
		/// <summary>
		/// Returns whether the audio was added. Unlike Add, it takes no media set.
		/// </summary>
		bool TryAdd(string key, string mediaName, AudioType type = AudioType.Sound, bool waitForDownload = true);
		void ChangeTargetMediaSet(IMediaSet newMediaSet);
	}
}
