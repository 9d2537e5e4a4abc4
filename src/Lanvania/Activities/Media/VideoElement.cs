/*
 * Holds a movie texture, a playback path and optional raw data. The first disposing call disposes
 * only the texture and sets it to null; the path and data are kept.
 */
using Lanvania.Interface.Media;
using Lanvania.Interface.Primitives;

namespace Lanvania.Activities.Media
{
	public class VideoElement : MediaElement
	{
		private bool _disposed;

		public VideoElement(IMovieTexture movieTexture, string videoPath, byte[] data)
		{
			MovieTexture = movieTexture;
			VideoPath = videoPath;
			Data = data;
		}

		public IMovieTexture MovieTexture { get; protected set; }
		public string VideoPath { get; protected set; }
		public byte[] Data { get; protected set; }

		protected override void Dispose(bool disposing)
		{
			if (_disposed)
			{
				return;
			}

			if (disposing && MovieTexture != null)
			{
				MovieTexture.Dispose();
				MovieTexture = null;
			}
			_disposed = true;
		}
	}
}
