/*
 * Carries the loaded media element for IMediaElementLoader's LoadCompleted event.
 */
using System;
using Lanvania.Interface.Media;

namespace Lanvania.Interface.Event
{
	public class MediaLoadCompletedEventArgs : EventArgs
	{
		public MediaElement MediaElement { get; set; }
	}
}
