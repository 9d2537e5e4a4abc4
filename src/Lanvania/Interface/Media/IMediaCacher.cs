namespace Lanvania.Interface.Media
{
	/// <summary>
	/// Keeps downloaded media in the local media folder, where the path resolver finds it.
	/// </summary>
	public interface IMediaCacher
	{
		/// <summary>Writes the bytes under the md5 path of the file name; false if that failed.</summary>
		bool Cache(string md5FileNameWithExtension, byte[] bytes);
	}
}
