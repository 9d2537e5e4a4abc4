using Lanvania.Interface.Media;

namespace Lanvania.Activities.Media
{
	/// <summary>
	/// The placeholder media a failed download falls back to. Its loaders are the global media's
	/// records named below, given by the global media container once it has looked them up.
	/// </summary>
	public class Stub : IStub
	{
		public const string AudioName = "Stub_Audio";
		public const string GraphicName = "Stub_Graphic";
		public const string AnimationName = "Stub_Animation";
		public const string VideoName = "Stub_Video";

		public IMediaElementLoader AudioElementLoader { get; private set; }
		public IMediaElementLoader GraphicElementLoader { get; private set; }
		public IMediaElementLoader AnimationElementLoader { get; private set; }
		public IMediaElementLoader VideoElementLoader { get; private set; }

		/// <summary>
		/// Creates and starts the loaders of the stub records found in the media set.
		/// </summary>
		public void Prepare(IMediaSet mediaSet, IMediaElementLoaderFactory loaderFactory)
		{
			AudioElementLoader = Load(mediaSet, AudioName, loaderFactory);
			GraphicElementLoader = Load(mediaSet, GraphicName, loaderFactory);
			AnimationElementLoader = Load(mediaSet, AnimationName, loaderFactory);
			VideoElementLoader = Load(mediaSet, VideoName, loaderFactory);
		}

		private static IMediaElementLoader Load(IMediaSet mediaSet, string name, IMediaElementLoaderFactory loaderFactory)
		{
			var record = mediaSet.GetMediaRecord(name);
			if (record == null)
			{
				return null;
			}
			var loader = loaderFactory.Create(record);
			loader.Load();
			return loader;
		}
	}
}
