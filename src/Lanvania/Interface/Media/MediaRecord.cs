namespace Lanvania.Interface.Media
{
	/// <summary>
	/// One entry of an activity's media list: the media's name and the md5 file name it is stored
	/// under on the media servers and in the local cache.
	/// </summary>
	public class MediaRecord
	{
		public string Name { get; set; }

		/// <summary>The md5 file name with its extension, e.g. "ab12cd.png".</summary>
		public string Md5Url { get; set; }

		public MediaType MediaType { get; set; }
	}
}
