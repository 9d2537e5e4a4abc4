/*
 * Holds one texture. The first disposing call disposes it and sets the property to null, and any
 * later call does nothing.
 */
using Lanvania.Interface.Media;
using Lanvania.Interface.Primitives;

namespace Lanvania.Activities.Media
{
	public class GraphicElement : MediaElement
	{
		private bool _disposed;

		public GraphicElement(ITexture2D texture)
		{
			Texture = texture;
		}

		public ITexture2D Texture { get; protected set; }

		protected override void Dispose(bool disposing)
		{
			if (_disposed)
			{
				return;
			}

			if (disposing && Texture != null)
			{
				Texture.Dispose();
				Texture = null;
			}
			_disposed = true;
		}
	}
}
