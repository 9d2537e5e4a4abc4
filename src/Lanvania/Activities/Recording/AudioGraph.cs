using System;
using Lanvania.Interface.Event;

namespace Lanvania.Activities.Recording
{
	/// <summary>
	/// Follows a sound's level: every NotificationThreshold samples it reports the largest of them.
	/// </summary>
	public class AudioGraph
	{
		private int _count;
		private float _maximum;

		public int NotificationThreshold { get; set; }

		public event EventHandler<MaxSampleEventArgs> MaximumCalculated;

		public void OnSample(object sender, AudioSampledEventArgs e)
		{
			_maximum = Math.Max(_maximum, e.Volume);
			if (++_count < NotificationThreshold)
			{
				return;
			}
			var maximum = _maximum;
			_count = 0;
			_maximum = 0;
			if (MaximumCalculated != null)
			{
				MaximumCalculated(sender, new MaxSampleEventArgs(maximum));
			}
		}
	}
}
