/*
 * Each loader strips any extension from the given path, asks the engine for an asset of the wanted
 * type and wraps it, returning null instead of a wrapper around nothing.
 */
using System.IO;
using Lanvania.Interface.Media;
using Lanvania.Interface.Primitives;
using UnityEngine;

namespace Uniject.Impl
{
	/// <summary>
	/// Loads shipped media through the engine's Resources, whose paths carry no extension; null
	/// when absent.
	/// </summary>
	public class UnityResourceLoader : IResourceLoader
	{
		public ITexture2D LoadTexture2D(string path)
		{
			var texture = Resources.Load<Texture2D>(ResourcePath(path));
			return texture == null ? null : new UnityTexture2D(texture);
		}

		public IAudioClip LoadAudioClip(string path)
		{
			var clip = Resources.Load<AudioClip>(ResourcePath(path));
			return clip == null ? null : new UnityAudioClip(clip);
		}

		public byte[] LoadBytes(string path)
		{
			// Raw bytes come from a text asset, so a file is found here only if the engine
			// imported it as one.
			var asset = Resources.Load<TextAsset>(ResourcePath(path));
			return asset == null ? null : asset.bytes;
		}

		private static string ResourcePath(string path)
		{
			var extension = Path.GetExtension(path);
			// Only the last extension is removed: "music/song.ogg" becomes "music/song", but
			// "a.tar.gz" becomes "a.tar".
			return string.IsNullOrEmpty(extension) ? path : path.Substring(0, path.Length - extension.Length);
		}
	}
}
