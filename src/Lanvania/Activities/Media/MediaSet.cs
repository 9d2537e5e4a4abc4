using System.Collections.Generic;
using Lanvania.Interface.Media;

namespace Lanvania.Activities.Media
{
	/// <summary>
	/// Media records by name; a record added later under a name replaces the earlier one.
	/// </summary>
	public class MediaSet : IMediaSet
	{
		private readonly Dictionary<string, MediaRecord> _records = new Dictionary<string, MediaRecord>();

		public MediaSet(string name, IEnumerable<MediaRecord> records)
		{
			Name = name;
			foreach (var record in records)
			{
				_records[record.Name] = record;
			}
		}

		public string Name { get; private set; }

		public IEnumerable<MediaRecord> MediaRecords
		{
			get { return _records.Values; }
		}

		public MediaRecord GetMediaRecord(string mediaName)
		{
			MediaRecord record;
			return mediaName != null && _records.TryGetValue(mediaName, out record) ? record : null;
		}
	}
}
