using System.Collections.Generic;
using System.Linq;
using Lanvania.Common;

namespace Lanvania.Interface.Media
{
	/// <summary>
	/// An activity's media list: its records and the data sets they belong to. The static
	/// compression types say which encoding of the media this client uses.
	/// </summary>
	public class IMLFile
	{
		public static CompressionType AudioCompressionType = CompressionType.OGG;
		public static CompressionType VideoCompressionType = CompressionType.OGG;
		public static CompressionType AssetBundleCompressionType = CompressionType.OGG;

		private readonly List<KeyValuePair<MediaRecord, int[]>> _media = new List<KeyValuePair<MediaRecord, int[]>>();

		public IMLFile(string activityName, IEnumerable<int> completedDatasets)
		{
			ActivityName = activityName;
			CompletedDatasets = completedDatasets.ToList();
		}

		public string ActivityName { get; private set; }

		/// <summary>The data sets whose media is complete.</summary>
		public List<int> CompletedDatasets { get; private set; }

		/// <summary>Adds a record used by the given data sets, or by every data set when none is given.</summary>
		public void Add(MediaRecord record, int[] dataSets)
		{
			_media.Add(new KeyValuePair<MediaRecord, int[]>(record, dataSets));
		}

		public IEnumerable<MediaRecord> GetMediaRecords(int dataSet)
		{
			return _media.Where(m => m.Value.Length == 0 || m.Value.Contains(dataSet)).Select(m => m.Key);
		}
	}
}
