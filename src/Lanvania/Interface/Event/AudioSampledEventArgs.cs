/*
 * Carries one sampled volume, which is set once at construction.
 */
using System;

namespace Lanvania.Interface.Event
{
	public class AudioSampledEventArgs : EventArgs
	{
		public AudioSampledEventArgs(float volume)
		{
			Volume = volume;
		}

		public float Volume { get; private set; }
	}
}
