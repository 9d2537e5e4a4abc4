/*
 * Maps media files named by MD5 plus extension to local paths and to local or remote URIs. Also
 * builds embedded, streaming-asset and processed IML locations, and exposes the default local and
 * remote roots.
 */
namespace Lanvania.Interface.Media
{
	public interface IMediaPathResolver
	{
		string GetUri(string md5FileNameWithExtension);
		string GetLocalPath(string md5FileNameWithExtension);
		bool IsLocalPath(string path);
		string LocalMediaDirectory { get; }
		string GetLocalUri(string md5FileNameWithExtension);
		string GetRemoteUri(string md5FileNameWithExtension);
		bool FileExistsLocally(string md5FileNameWithExtension);
		string BuildMd5Path(string md5FileNameWithExtension);
		string BuildUri(string prefix, string md5FileNameWithExtension);
		string BuildEmbeddedPath(string mediaName, string md5FileNameWithExtension);
		string BuildStreamingAssetsUri(string mediaName, string md5FileNameWithExtension);
		/// <summary>
		/// Takes an activity name rather than an MD5 file name.
		/// </summary>
		string BuildProcessedImlUri(string prefix, string activityName);
		string GetImlsPath();
		string GetProcessedImlPath(string activityName);
		string DefaultLocalMediaPath { get; }
		string DefaultLocalPath { get; }
		string DefaultRemoteMediaPrefix { get; }
	}
}
