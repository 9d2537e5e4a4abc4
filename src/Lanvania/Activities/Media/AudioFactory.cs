using Lanvania.Interface.Enum;
using Lanvania.Interface.Factory;
using Lanvania.Interface.Media;

namespace Lanvania.Activities.Media
{
	/// <summary>
	/// Creates audios over the shared loader factory; each starts downloading at once.
	/// </summary>
	public class AudioFactory : IAudioFactory
	{
		private readonly IMediaElementLoaderFactory _mediaElementLoaderFactory;

		public AudioFactory(IMediaElementLoaderFactory mediaElementLoaderFactory)
		{
			_mediaElementLoaderFactory = mediaElementLoaderFactory;
		}

		public IAudio Create(IMediaSet mediaSet, string mediaName, AudioType audioType = AudioType.Sound)
		{
			return new Audio(_mediaElementLoaderFactory, mediaSet, mediaName, audioType);
		}
	}
}
