/*
 * Event data that carries one float sample, fixed when the arguments are built.
 */
using System;

namespace Lanvania.Activities.Recording
{
	public class MaxSampleEventArgs : EventArgs
	{
		public MaxSampleEventArgs(float sample)
		{
			Sample = sample;
		}

		public float Sample { get; private set; }
	}
}
