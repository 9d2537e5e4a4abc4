using System.Collections.Generic;
using Lanvania.Interface.Event;
using Lanvania.Interface.Media;

namespace Lanvania.Activities
{
	/// <summary>
	/// Audios played one after the other; downloaded once all of them are.
	/// </summary>
	public class AudioSequence : IDownloadable
	{
		public AudioSequence(params IAudio[] audios)
		{
			Audios = new List<IAudio>(audios);
		}

		public List<IAudio> Audios { get; private set; }

		public bool IsDownloaded
		{
			get { return Audios.TrueForAll(a => a.IsDownloaded); }
		}

		public DownloadWaitEvent Download()
		{
			return new DownloadWaitEvent(this);
		}

		public void Dispose()
		{
			foreach (var audio in Audios)
			{
				audio.Dispose();
			}
		}
	}
}
