/*
 * Builds a GraphicElement from the downloaded texture, choosing the readable or non-readable
 * texture by a flag, and uses the stub's graphic element when the download fails.
 */
using Lanvania.Interface.Media;
using Lanvania.Interface.Primitives;

namespace Lanvania.Activities.Media
{
	public class GraphicDownloader : MediaDownloader
	{
		private bool _readableTexture;

		public GraphicDownloader(MediaElementLoaderDependencies dependencies, GraphicRecord graphicRecord, bool readableTexture)
			: base(dependencies, graphicRecord)
		{
			_readableTexture = readableTexture;
		}

		public bool ReadableTexture
		{
			get { return _readableTexture; }
			// Only a change from false to true does anything. If the element already holds a
			// downloaded texture, that element is disposed and rebuilt as readable from the same
			// web client. The stub's fallback element is skipped, so it is not disposed here.
			set
			{
				if (!_readableTexture && value)
				{
					_readableTexture = value;

					if (MediaElement != null
						&& Stub != null
						&& Stub.GraphicElementLoader != null
						&& MediaElement != Stub.GraphicElementLoader.MediaElement)
					{
						Logger.Warning("Disposing Non-Readable Graphic Element for graphic name: " + MediaRecord.Name);
						MediaElement.Dispose();
						DownloadSucceeded();
					}
				}
			}
		}

		protected override void DownloadFailed()
		{
			MediaElement = Stub.GraphicElementLoader.MediaElement;
		}

		protected override void DownloadSucceeded()
		{
			ITexture2D texture;

			if (ReadableTexture)
			{
				texture = WebClient.Texture;
			}
			else
			{
				texture = WebClient.NonReadableTexture;
			}

			MediaElement = new GraphicElement(texture);
		}
	}
}
