/*
 * Holds a decoded audio clip and, when raw bytes are given, their length as Size plus any cue
 * points parsed from them; the first disposing call releases the clip.
 */
using System.Collections.Generic;
using Lanvania.Activities.Media.AudioFiles;
using Lanvania.Interface.Media;
using Lanvania.Interface.Primitives;

namespace Lanvania.Activities.Media
{
	public class AudioElement : MediaElement
	{
		private bool _disposed;

		public AudioElement(IAudioClip clip, byte[] bytes)
		{
			Clip = clip;

			// Null or empty bytes leave Size at 0 and CuePoints null. The bytes are parsed with
			// IMLFile.AudioCompressionType, and a null parse result or null cue points also leave
			// CuePoints null.
			if (bytes != null && bytes.Length > 0)
			{
				Size = bytes.Length;
				using (var stream = new System.IO.MemoryStream(bytes))
				{
					var audioFile = IAudioFileCreator.Create(stream, IMLFile.AudioCompressionType);
					if (audioFile != null && audioFile.CuePoints != null)
					{
						CuePoints = audioFile.CuePoints;
					}
				}
			}
		}

		public AudioElement(IAudioClip clip, List<CuePoint> cuePoints = null)
		{
			Clip = clip;
			CuePoints = cuePoints;
		}

		public IAudioClip Clip { get; protected set; }

		public List<CuePoint> CuePoints { get; protected set; }

		public int Size { get; protected set; }

		protected override void Dispose(bool disposing)
		{
			if (_disposed)
			{
				return;
			}

			if (disposing && Clip != null)
			{
				Clip.Dispose();
				Clip = null;
			}
			_disposed = true;
		}
	}
}
