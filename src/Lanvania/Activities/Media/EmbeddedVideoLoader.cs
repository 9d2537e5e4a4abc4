using Lanvania.Interface.Media;

namespace Lanvania.Activities.Media
{
	/// <summary>
	/// A shipped video is played from the streaming assets folder by its path.
	/// </summary>
	public class EmbeddedVideoLoader : EmbeddedMediaLoader
	{
		public EmbeddedVideoLoader(MediaElementLoaderDependencies dependencies, VideoRecord videoRecord)
			: base(dependencies, videoRecord)
		{
		}

		protected override MediaElement LoadElement()
		{
			return new VideoElement(null, Dependencies.MediaPathResolver.BuildStreamingAssetsUri(MediaRecord.Name, MediaRecord.Md5Url), null);
		}
	}
}
