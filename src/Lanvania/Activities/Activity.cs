using System;
using Lanvania.Interface.Framework;
using Lanvania.Interface.Media;

namespace Lanvania.Activities
{
	/// <summary>
	/// One activity the student works through, over its media set.
	/// </summary>
	public class Activity : IActivity
	{
		public Activity(string name, int dataSet, IMediaSet mediaSet, IRecordingManager recordingManager)
		{
			Name = name;
			DataSet = dataSet;
			MediaSet = mediaSet;
			RecordingManager = recordingManager;
		}

		public event EventHandler<ActivityEndedEventArgs> Ended;

		public string Name { get; private set; }
		public int DataSet { get; private set; }
		public IMediaSet MediaSet { get; protected set; }
		public IRecordingManager RecordingManager { get; private set; }
		public bool Started { get; private set; }

		public virtual void Start()
		{
			Started = true;
		}

		/// <summary>Ends the activity; the args name what should follow (none: the server chooses).</summary>
		public void End(ActivityEndedEventArgs args)
		{
			if (Ended != null) Ended(this, args);
		}
	}
}
