/*
 * Carries no data and is used by the audio Started and Stopped events.
 */
using System;

namespace Lanvania.Interface.Event
{
	public class AudioEventArgs : EventArgs
	{
	}
}
