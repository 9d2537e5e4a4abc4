using System.Linq;
using Lanvania.Common.Tasks;
using Lanvania.Interface.Media;

namespace Lanvania.Activities.Media
{
	/// <summary>
	/// Builds an activity's media set from its media list: the records of the data set, after the
	/// global media's when those are wanted, so the activity's own records win on a shared name.
	/// </summary>
	public class MediaSetFactory : IMediaSetFactory
	{
		public const string GlobalMediaName = "Global";

		private readonly IMLFileFactory _imlFileFactory;

		public MediaSetFactory(IMLFileFactory imlFileFactory)
		{
			_imlFileFactory = imlFileFactory;
		}

		public Task<IMediaSet> LookupMedia(string activityName, int dataSet, bool includeGlobalMedia)
		{
			var tcs = new TaskCompletionSource<IMediaSet>();
			_imlFileFactory.Create(activityName).ContinueWith(activity =>
			{
				if (activity.IsFaulted)
				{
					tcs.SetException(activity.Exception.InnerException);
					return;
				}
				if (!includeGlobalMedia)
				{
					tcs.SetResult(new MediaSet(activityName, activity.Result.GetMediaRecords(dataSet)));
					return;
				}
				_imlFileFactory.Create(GlobalMediaName).ContinueWith(global =>
				{
					if (global.IsFaulted)
					{
						tcs.SetException(global.Exception.InnerException);
						return;
					}
					tcs.SetResult(new MediaSet(activityName, global.Result.GetMediaRecords(0).Concat(activity.Result.GetMediaRecords(dataSet))));
				});
			});
			return tcs.Task;
		}
	}
}
