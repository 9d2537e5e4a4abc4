using System;
using System.IO;
using Lanvania.Activities.Media;
using Lanvania.Interface.Framework;
using Lanvania.Interface.Media;

namespace Assets.Source.Framework.Downloads
{
	/// <summary>
	/// Writes downloaded media to the local media folder, at the md5 path the resolver reads.
	/// </summary>
	public class MediaCacher : IMediaCacher
	{
		private readonly MediaPathResolver _mediaPathResolver;
		private readonly ILogger _logger;

		public MediaCacher(MediaPathResolver mediaPathResolver, ILogger logger)
		{
			_mediaPathResolver = mediaPathResolver;
			_logger = logger;
		}

		public bool Cache(string md5FileNameWithExtension, byte[] bytes)
		{
			if (bytes == null)
			{
				return false;
			}
			try
			{
				var path = _mediaPathResolver.GetLocalPath(md5FileNameWithExtension);
				Directory.CreateDirectory(Path.GetDirectoryName(path));
				// Written beside the target first, so a reader never sees half a file.
				File.WriteAllBytes(path + ".part", bytes);
				File.Move(path + ".part", path, true);
				return true;
			}
			catch (Exception e)
			{
				_logger.Warning("Could not cache " + md5FileNameWithExtension + ": " + e.Message);
				return false;
			}
		}
	}
}
