/*
 * Loads an embedded audio clip from the resource loader at the record's embedded path and wraps it
 * as an audio element for the base loader.
 */
using Lanvania.Interface.Media;

namespace Lanvania.Activities.Media
{
	public class EmbeddedAudioLoader : EmbeddedMediaLoader
	{
		public EmbeddedAudioLoader(MediaElementLoaderDependencies dependencies, AudioRecord audioRecord)
			: base(dependencies, audioRecord)
		{
		}

		protected override MediaElement LoadElement()
		{
			return new AudioElement(Dependencies.ResourceLoader.LoadAudioClip(EmbeddedPath));
		}
	}
}
