/*
 * Turns media list JSON into an IMLFile, keeping each record's data sets and skipping compressed
 * media not in this client's formats. The constructor fixes one compression type each for audio,
 * video and asset bundles. Read looks up a record's type's own compression through CompressionOf
 * and builds the record through CreateRecord.
 */
using System;
using System.Linq;
using Lanvania.Common;
using Lanvania.Interface.Media;
using Newtonsoft.Json.Linq;

namespace Lanvania.Activities.Media
{
	/// <summary>
	/// Reads a media list, a JSON object:
	/// { "ActivityName": "...", "CompletedDatasets": [1, 2], "Media": [ { "Name": "...", "MediaType":
	/// "Graphic", "Md5Url": "ab12cd.png", "DataSets": [1], "Compression": "OGG" } ] }.
	/// "DataSets" absent or empty: the record is in every data set. Audio, video and asset bundle
	/// records that name a "Compression" other than this client's are left out.
	/// </summary>
	public class IMLFileReader
	{
		private readonly CompressionType _audioCompressionType;
		private readonly CompressionType _videoCompressionType;
		private readonly CompressionType _assetBundleCompressionType;

		public IMLFileReader(CompressionType audioCompressionType, CompressionType videoCompressionType, CompressionType assetBundleCompressionType)
		{
			_audioCompressionType = audioCompressionType;
			_videoCompressionType = videoCompressionType;
			_assetBundleCompressionType = assetBundleCompressionType;
		}

		public IMLFile Read(string text)
		{
			var json = JObject.Parse(text);
			var completed = json["CompletedDatasets"];
			var iml = new IMLFile((string) json["ActivityName"], completed == null ? new int[0] : completed.Values<int>());
			// A missing "Media" array reads as empty, giving a file with no records.
			foreach (JObject entry in (JArray) json["Media"] ?? new JArray())
			{
				// Enum.Parse throws on a missing or unknown MediaType name, so one bad entry fails
				// the whole read.
				var type = (MediaType) Enum.Parse(typeof(MediaType), (string) entry["MediaType"]);
				var compression = (string) entry["Compression"];
				// Graphic and Animation get null from CompressionOf, so any named compression
				// drops them: a Graphic marked "OGG" compares OGG != null, true, and is skipped.
				if (compression != null && (CompressionType) Enum.Parse(typeof(CompressionType), compression) != CompressionOf(type))
				{
					continue;
				}
				var record = CreateRecord(type);
				record.Name = (string) entry["Name"];
				record.Md5Url = (string) entry["Md5Url"];
				var dataSets = entry["DataSets"];
				iml.Add(record, dataSets == null ? new int[0] : dataSets.Values<int>().ToArray());
			}
			return iml;
		}

		/// <summary>
		/// Null marks a type that has no compression of its own.
		/// </summary>
		private CompressionType? CompressionOf(MediaType type)
		{
			switch (type)
			{
				case MediaType.Audio:
					return _audioCompressionType;
				case MediaType.Video:
					return _videoCompressionType;
				case MediaType.AssetBundle:
					return _assetBundleCompressionType;
				default:
					return null;
			}
		}

		private static MediaRecord CreateRecord(MediaType type)
		{
			switch (type)
			{
				case MediaType.Audio:
					return new AudioRecord();
				case MediaType.Graphic:
					return new GraphicRecord();
				case MediaType.Animation:
					return new AnimationRecord();
				case MediaType.Video:
					return new VideoRecord();
				default:
					// Every type not named above, AssetBundle included, gets an AssetBundleRecord.
					return new AssetBundleRecord();
			}
		}
	}
}
