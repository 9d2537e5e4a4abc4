/*
 * Creates loaders for media records, either with optional flags or for a recorded clip. It also
 * removes loaders and reports the bytes downloaded.
 */
using Lanvania.Interface.Primitives;

namespace Lanvania.Interface.Media
{
	public interface IMediaElementLoaderFactory
	{
		IMediaElementLoader Create(MediaRecord mediaRecord);
		IMediaElementLoader Create(MediaRecord mediaRecord, MediaElementCreationFlags flags);
		IMediaElementLoader CreateRecording(AudioRecord audioRecord, IAudioClip clip);
		void Remove(MediaRecord mediaRecord);
		int GetBytesDownloaded();
	}
}
