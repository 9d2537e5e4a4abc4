/*
 * A disposable channel that exposes its audio source.
 */
using System;

namespace Lanvania.Interface.Media
{
	public interface ISoundChannel : IDisposable
	{
		IAudioSource AudioSource { get; }
	}
}
