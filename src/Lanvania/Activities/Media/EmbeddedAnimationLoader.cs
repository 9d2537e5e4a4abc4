using Lanvania.Interface.Media;

namespace Lanvania.Activities.Media
{
	/// <summary>
	/// The shipped animation archive is unpacked like a downloaded one; it is loaded once that is done.
	/// </summary>
	public class EmbeddedAnimationLoader : EmbeddedMediaLoader
	{
		public EmbeddedAnimationLoader(MediaElementLoaderDependencies dependencies, AnimationRecord animationRecord)
			: base(dependencies, animationRecord)
		{
		}

		protected override MediaElement LoadElement()
		{
			return new AnimationElement(Dependencies.TarAnimationParser, Dependencies.ResourceLoader.LoadBytes(EmbeddedPath), Dependencies.Stub);
		}

		public override bool CheckDownloadStatus()
		{
			var animation = MediaElement as AnimationElement;
			return base.CheckDownloadStatus() && animation != null && animation.IsReady;
		}
	}
}
