using System;

namespace Lanvania.Interface.Primitives
{
	/// <summary>
	/// A sound clip held by the engine.
	/// </summary>
	public interface IAudioClip : IDisposable
	{
	}
}
