using Lanvania.Interface.Primitives;

namespace Uniject.Impl
{
	/// <summary>
	/// The game's handle on an engine MovieTexture; disposing destroys it.
	/// </summary>
	public class UnityMovieTexture : IMovieTexture
	{
		public UnityMovieTexture(UnityEngine.MovieTexture movie)
		{
			Movie = movie;
		}

		public UnityEngine.MovieTexture Movie { get; private set; }

		public bool Disposed { get; private set; }

		public void Dispose()
		{
			UnityEngine.Object.Destroy(Movie);
			Disposed = true;
		}
	}
}
