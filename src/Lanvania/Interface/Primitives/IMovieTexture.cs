/*
 * A disposable movie texture that reports whether it has been disposed.
 */
using System;

namespace Lanvania.Interface.Primitives
{
	public interface IMovieTexture : IDisposable
	{
		bool Disposed { get; }
	}
}
