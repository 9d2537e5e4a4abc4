using System.Collections.Generic;
using System.Linq;
using Lanvania.Activities.Media;
using Lanvania.Common.Tasks;
using Lanvania.Interface.Framework;
using Lanvania.Interface.Media;

namespace Lanvania.Activities
{
	/// <summary>
	/// Holds the media every activity shares (nav bar, buttons, the stubs). The download task
	/// completes, on a frame update, once every global record has been loaded; it faults when the
	/// global media list cannot be had.
	/// </summary>
	public class GlobalMediaContainer : ComponentBase
	{
		private readonly MediaSetFactory _mediaSetFactory;
		private readonly IMediaElementLoaderFactory _loaderFactory;
		private readonly Stub _stub;
		private readonly List<IMediaElementLoader> _loaders = new List<IMediaElementLoader>();
		private TaskCompletionSource<IMediaSet> _download;

		public GlobalMediaContainer(GameObjectBase gameObject, MediaSetFactory mediaSetFactory, IMediaElementLoaderFactory loaderFactory, Stub stub)
			: base(gameObject)
		{
			gameObject.Name = "GlobalMediaContainer";
			_mediaSetFactory = mediaSetFactory;
			_loaderFactory = loaderFactory;
			_stub = stub;
		}

		public IMediaSet MediaSet { get; private set; }

		public Task<IMediaSet> DownloadGlobalMediaAndPrepareStubs()
		{
			var tcs = new TaskCompletionSource<IMediaSet>();
			_mediaSetFactory.LookupMedia(MediaSetFactory.GlobalMediaName, 0, false).ContinueWith(task =>
			{
				if (task.IsFaulted)
				{
					tcs.SetException(task.Exception.InnerException);
					return;
				}
				MediaSet = task.Result;
				foreach (var record in MediaSet.MediaRecords)
				{
					var loader = _loaderFactory.Create(record);
					loader.Load();
					_loaders.Add(loader);
				}
				_stub.Prepare(MediaSet, _loaderFactory);
				_download = tcs;
			});
			return tcs.Task;
		}

		protected override void Update()
		{
			if (_download != null && _loaders.Count(l => !l.CheckDownloadStatus()) == 0)
			{
				var download = _download;
				_download = null;
				download.SetResult(MediaSet);
			}
		}
	}
}
