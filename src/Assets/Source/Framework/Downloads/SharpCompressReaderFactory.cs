using Lanvania.Common;
using Lanvania.Interface.Media;

namespace Assets.Source.Framework.Downloads
{
	/// <summary>
	/// Creates readers of downloaded media archives, unpacking into the local media folder.
	/// </summary>
	public class SharpCompressReaderFactory : IReaderFactory
	{
		public SharpCompressReaderFactory(string localMediaDirectory, IFile file, IDirectory directory)
		{
			LocalMediaDirectory = localMediaDirectory;
			File = file;
			Directory = directory;
		}

		public string LocalMediaDirectory { get; private set; }
		public IFile File { get; private set; }
		public IDirectory Directory { get; private set; }
	}
}
