using Lanvania.Common.Tasks;

namespace Lanvania.Interface.Media
{
	public interface IMediaSetFactory
	{
		/// <summary>
		/// Reads the activity's media list and gives the media set of the data set.
		/// </summary>
		Task<IMediaSet> LookupMedia(string activityName, int dataSet, bool includeGlobalMedia);
	}
}
