/*
 * Carries the cue point an audio reached, for IAudio's CuePointReached event. It is set once at
 * construction.
 */
using System;
using Lanvania.Activities.Media.AudioFiles;

namespace Lanvania.Interface.Event
{
	public class CuePointReachedEventArgs : EventArgs
	{
		public CuePointReachedEventArgs(CuePoint cuePoint)
		{
			CuePoint = cuePoint;
		}

		public CuePoint CuePoint { get; private set; }
	}
}
