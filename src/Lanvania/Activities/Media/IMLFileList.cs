/*
 * Reads and parses every processed media list file in the local folder and returns them all in one
 * completed task. A missing folder gives an empty list.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Lanvania.Common;
using Lanvania.Common.Tasks;
using Lanvania.Interface.Media;

namespace Lanvania.Activities.Media
{
	/// <summary>
	/// The processed media lists ("*.iml.bytes") in the local media lists folder.
	/// </summary>
	public class IMLFileList : IImlFileList
	{
		private readonly MediaPathResolver _mediaPathResolver;
		private readonly IMLFileReader _reader;
		private readonly IFile _file;

		public IMLFileList(MediaPathResolver mediaPathResolver, IMLFileReader reader, IFile file)
		{
			_mediaPathResolver = mediaPathResolver;
			_reader = reader;
			_file = file;
		}

		public Task<IEnumerable<IMLFile>> GetIMLFileList()
		{
			var folder = _mediaPathResolver.GetImlsPath();
			var files = Directory.Exists(folder) ? Directory.GetFiles(folder, "*.iml.bytes") : new string[0];
			// ToList parses every file now. Any exception while reading or parsing is therefore
			// raised from this call, not stored in the task.
			return Task.FromResult<IEnumerable<IMLFile>>(files.Select(f => _reader.Read(_file.ReadAllText(f))).ToList());
		}
	}
}
