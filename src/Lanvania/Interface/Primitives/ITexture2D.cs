using System;

namespace Lanvania.Interface.Primitives
{
	/// <summary>
	/// A texture held by the engine.
	/// </summary>
	public interface ITexture2D : IDisposable
	{
	}
}
