/*
 * Gathers the services that media loaders use into one object, so the factory passes a single
 * argument to each loader's constructor. The readonly fields are set once from the constructor
 * arguments, null included.
 */
using Lanvania.Interface.Framework;
using Lanvania.Interface.Media;
using Lanvania.Interface.Primitives;
using Uniject;

namespace Lanvania.Activities.Media
{
	public class MediaElementLoaderDependencies
	{
		public readonly ILogger Logger;
		public readonly MediaPathResolver MediaPathResolver;
		public readonly IMediaServerChooser MediaServerChooser;
		public readonly IWebClientFactory WebClientFactory;
		public readonly IApplication Application;
		public readonly IMediaCacher MediaCacher;
		public readonly IResourceLoader ResourceLoader;
		/// <summary>
		/// Animation downloaders use it to parse downloaded bytes into JSON, an atlas and a sound.
		/// </summary>
		public readonly ITarAnimationParser TarAnimationParser;
		/// <summary>
		/// Supplies the fallback elements that downloaders use when a download fails.
		/// </summary>
		public readonly IStub Stub;
		public readonly INetworkEvents NetworkEvents;

		public MediaElementLoaderDependencies(ILogger logger, MediaPathResolver mediaPathResolver, IMediaServerChooser mediaServerChooser,
			IWebClientFactory webClientFactory, IApplication application,
			IMediaCacher mediaCacher, IResourceLoader resourceLoader, ITarAnimationParser tarAnimationParser, IStub stub, INetworkEvents networkEvents)
		{
			Logger = logger;
			MediaPathResolver = mediaPathResolver;
			MediaServerChooser = mediaServerChooser;
			WebClientFactory = webClientFactory;
			Application = application;
			MediaCacher = mediaCacher;
			ResourceLoader = resourceLoader;
			TarAnimationParser = tarAnimationParser;
			Stub = stub;
			NetworkEvents = networkEvents;
		}
	}
}
