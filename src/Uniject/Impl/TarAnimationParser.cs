/*
 * Parses the whole archive synchronously and returns an already completed task, so callers await
 * it like any asynchronous load. Entries are matched only by extension, so a later entry with the
 * same extension replaces an earlier one, and entries with any other extension are ignored. Audio
 * is routed through a short-lived file because the engine's clip loader reads from a URL.
 */
using System;
using System.Formats.Tar;
using System.IO;
using System.Text;
using Lanvania.Common.Tasks;
using Lanvania.Interface.Media;
using UnityEngine;
using UnityEngine.Networking;

namespace Uniject.Impl
{
	/// <summary>
	/// Reads an animation tar: the ".json" entry is the animation, the ".png" entry its atlas and
	/// the entry with the audio compression's extension its sound, which the engine loads from a
	/// temporary file.
	/// </summary>
	public class TarAnimationParser : ITarAnimationParser
	{
		public Task<TarAnimation> Parse(byte[] tarBytes, string audioCompressionType)
		{
			var tcs = new TaskCompletionSource<TarAnimation>();
			try
			{
				var result = new TarAnimation();
				using (var reader = new TarReader(new MemoryStream(tarBytes)))
				{
					TarEntry entry;
					// Passing true gives each entry its own copy of the data, which stays valid
					// after the reader moves on.
					while ((entry = reader.GetNextEntry(true)) != null)
					{
						// Directories and other entries without contents have no data stream and
						// are skipped.
						if (entry.DataStream == null)
						{
							continue;
						}
						var data = new MemoryStream();
						entry.DataStream.CopyTo(data);
						var extension = Path.GetExtension(entry.Name).TrimStart('.').ToLowerInvariant();
						if (extension == "json")
						{
							result.JSON = Encoding.UTF8.GetString(data.ToArray());
						}
						else if (extension == "png")
						{
							// The 2x2 size is a placeholder that LoadImage replaces with the PNG's
							// size. The true argument drops the CPU-side pixel copy, so the atlas
							// cannot be read back afterwards.
							var texture = new Texture2D(2, 2);
							texture.LoadImage(data.ToArray(), true);
							result.Atlas = new UnityTexture2D(texture);
						}
						else if (extension == audioCompressionType.ToLowerInvariant())
						{
							result.Sound = new UnityAudioClip(LoadClip(entry.Name, data.ToArray()));
						}
					}
				}
				tcs.SetResult(result);
			}
			catch (Exception e)
			{
				// Any exception, such as a malformed archive, faults the returned task instead of
				// being thrown to the caller.
				tcs.SetException(e);
			}
			return tcs.Task;
		}

		private static AudioClip LoadClip(string name, byte[] bytes)
		{
			// A random name avoids clashes between parses while keeping the entry's extension,
			// which tells the engine how to decode the file.
			var path = Path.Combine(Application.temporaryCachePath, Guid.NewGuid().ToString("N") + Path.GetExtension(name));
			File.WriteAllBytes(path, bytes);
			using (var request = UnityWebRequest.Get(new Uri(path).AbsoluteUri))
			{
				request.SendWebRequest();
				// Busy-waits and blocks the calling thread until the local file has been read; the
				// file is deleted only after the clip has been built from it.
				while (!request.isDone)
				{
					System.Threading.Thread.Sleep(1);
				}
				var clip = DownloadHandlerAudioClip.GetContent(request);
				File.Delete(path);
				return clip;
			}
		}
	}
}
