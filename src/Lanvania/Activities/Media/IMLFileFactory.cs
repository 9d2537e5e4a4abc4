/*
 * Produces an activity's parsed media list as a task. A copy already on disk is read and parsed at
 * once. Otherwise the best media server is chosen, the list is downloaded and parsed, and its raw
 * bytes are written to the local path, so later calls find it on disk.
 */
using System;
using System.IO;
using Lanvania.Common;
using Lanvania.Common.Tasks;
using Lanvania.Interface.Media;
using Lanvania.Interface.Primitives;

namespace Lanvania.Activities.Media
{
	/// <summary>
	/// Gives an activity's media list: the processed list in the local media lists folder if it is
	/// there, otherwise "<activity>.iml.bytes" from the best media server, which is then kept
	/// in that folder.
	/// </summary>
	public class IMLFileFactory
	{
		private readonly IMLFileReader _reader;
		private readonly MediaPathResolver _mediaPathResolver;
		private readonly IMediaServerChooser _mediaServerChooser;
		private readonly IWebClientFactory _webClientFactory;
		private readonly IFile _file;

		public IMLFileFactory(IMLFileReader reader, MediaPathResolver mediaPathResolver, IMediaServerChooser mediaServerChooser, IWebClientFactory webClientFactory, IFile file)
		{
			_reader = reader;
			_mediaPathResolver = mediaPathResolver;
			_mediaServerChooser = mediaServerChooser;
			_webClientFactory = webClientFactory;
			_file = file;
		}

		public Task<IMLFile> Create(string activityName)
		{
			var tcs = new TaskCompletionSource<IMLFile>();
			var localPath = _mediaPathResolver.GetProcessedImlPath(activityName);
			if (_file.Exists(localPath))
			{
				// In this branch the task completes synchronously, before it is returned.
				tcs.SetResult(_reader.Read(_file.ReadAllText(localPath)));
				return tcs.Task;
			}

			_mediaServerChooser.GetBestMediaServer(activityName + ".iml.bytes", server =>
			{
				var webClient = _webClientFactory.Create(_mediaPathResolver.BuildProcessedImlUri(server.ToString(), activityName));
				webClient.CompletionTask.ContinueWith(task =>
				{
					try
					{
						if (webClient.Error != null)
						{
							// Thrown so that the catch below faults the task with this message.
							throw new Exception("Media list of " + activityName + " not found: " + webClient.Error);
						}
						// Parsing happens before saving, so if reading the text throws, nothing is
						// written to disk.
						var iml = _reader.Read(webClient.Text);
						// Creates the folder on the first download and does nothing if it already
						// exists.
						Directory.CreateDirectory(Path.GetDirectoryName(localPath));
						using (var stream = _file.OpenWrite(localPath))
						{
							stream.Write(webClient.Bytes, 0, webClient.Bytes.Length);
						}
						tcs.SetResult(iml);
					}
					catch (Exception e)
					{
						tcs.SetException(e);
					}
					finally
					{
						// The client is disposed whether the task succeeded or faulted.
						webClient.Dispose();
					}
				});
			});
			return tcs.Task;
		}
	}
}
