using Lanvania.Interface.Framework;
using Lanvania.Interface.Media;

namespace Lanvania.Activities.Framework
{
    /// <summary>
    /// Creates the activity the student is to run, over the media set found for it.
    /// </summary>
    public class ActivityFactory
    {
        private readonly IMediaSet _mediaSet;

        public ActivityFactory(IMediaSet mediaSet)
        {
            _mediaSet = mediaSet;
        }

        public Activity Create(string activity, int dataSet)
        {
            return new Activity(activity, dataSet, _mediaSet, new RecordingManager());
        }
    }
}
