using System.Collections.Generic;

namespace Lanvania.Interface.Media
{
	/// <summary>
	/// The media records of one activity and data set (or the global media), by media name.
	/// </summary>
	public interface IMediaSet
	{
		string Name { get; }
		IEnumerable<MediaRecord> MediaRecords { get; }
		/// <summary>The record of that name, or null.</summary>
		MediaRecord GetMediaRecord(string mediaName);
	}
}
