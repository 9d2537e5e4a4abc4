using System;

namespace Lanvania.Interface.Media
{
	/// <summary>
	/// A loaded piece of media (texture, clip, movie ...). Subclasses release what they hold in
	/// Dispose(bool).
	/// </summary>
	public abstract class MediaElement : IDisposable
	{
		protected abstract void Dispose(bool disposing);

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
