/*
 * Hands out one loader per media record, cached by the record's Md5Url, so repeated requests for
 * the same media share a loader and its element. Create dispatches on MediaType to an overload for
 * that type, which builds an embedded loader when the Embedded flag is set and a downloader
 * otherwise. Creation and removal hold a lock on the cache. Remove disposes one entry and drops
 * it; Dispose disposes every loader after calling its EnsureCached; GetBytesDownloaded adds up
 * their downloaded sizes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Lanvania.Interface.Enum;
using Lanvania.Interface.Media;
using Lanvania.Interface.Primitives;

namespace Lanvania.Activities.Media
{
	[SuppressMessage("Microsoft.Design", "CA1053:StaticHolderTypesShouldNotHaveConstructors")]
	[SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly")]
	public class MediaElementLoaderFactory : IDisposable, IMediaElementLoaderFactory
	{
		protected readonly MediaElementLoaderDependencies MediaElementLoaderDependencies;
		/// <summary>
		/// Because the key is Md5Url alone, records of different media types with the same Md5Url
		/// share whichever loader was created first.
		/// </summary>
		protected readonly Dictionary<string, MediaElementLoader> LoaderCache;

		public MediaElementLoaderFactory(MediaElementLoaderDependencies mediaElementLoaderDependencies)
		{
			MediaElementLoaderDependencies = mediaElementLoaderDependencies;
			LoaderCache = new Dictionary<string, MediaElementLoader>();
		}

		public IMediaElementLoader Create(MediaRecord mediaRecord)
		{
			return Create(mediaRecord, MediaElementCreationFlags.None);
		}

		/// <summary>
		/// The record is cast to the class that matches its MediaType, so a record whose MediaType
		/// does not match its class throws InvalidCastException.
		/// </summary>
		public IMediaElementLoader Create(MediaRecord mediaRecord, MediaElementCreationFlags flags)
		{
			switch (mediaRecord.MediaType)
			{
				case MediaType.Audio:
					return Create((AudioRecord) mediaRecord, flags);
				case MediaType.Graphic:
					return Create((GraphicRecord) mediaRecord, flags);
				case MediaType.Animation:
					return Create((AnimationRecord) mediaRecord, flags);
				case MediaType.Video:
					return Create((VideoRecord) mediaRecord, flags);
				case MediaType.AssetBundle:
					return Create((AssetBundleRecord) mediaRecord, flags);
				default:
					throw new Exception("Unknown MediaType: " + mediaRecord.MediaType);
			}
		}

		public virtual IMediaElementLoader Create(AudioRecord audioRecord)
		{
			return Create(audioRecord, MediaElementCreationFlags.None);
		}

		public virtual IMediaElementLoader Create(AudioRecord audioRecord, MediaElementCreationFlags flags)
		{
			lock (LoaderCache)
			{
				// Flags matter only when the entry is new: a later call, with or without Embedded,
				// gets the cached loader whatever kind it is.
				if (!LoaderCache.ContainsKey(audioRecord.Md5Url))
				{
					MediaElementLoader loader;
					if ((flags & MediaElementCreationFlags.Embedded) == MediaElementCreationFlags.Embedded)
					{
						loader = new EmbeddedAudioLoader(MediaElementLoaderDependencies, audioRecord);
					}
					else
					{
						loader = new AudioDownloader(MediaElementLoaderDependencies, audioRecord);
					}
					LoaderCache.Add(audioRecord.Md5Url, loader);
				}
				return LoaderCache[audioRecord.Md5Url];
			}
		}

		public virtual IMediaElementLoader CreateRecording(AudioRecord audioRecord, IAudioClip clip)
		{
			// Unlike Create, this always builds a new loader and overwrites the cached entry for
			// the Md5Url, so later Create calls for this record return the recording.
			var loader = new AudioRecordingDownloader(MediaElementLoaderDependencies, audioRecord, clip);
			lock (LoaderCache)
			{
				LoaderCache[audioRecord.Md5Url] = loader;
			}
			return loader;
		}

		public virtual IMediaElementLoader Create(GraphicRecord graphicRecord)
		{
			return Create(graphicRecord, MediaElementCreationFlags.None);
		}

		public virtual IMediaElementLoader Create(GraphicRecord graphicRecord, MediaElementCreationFlags flags)
		{
			MediaElementLoader loader;
			lock (LoaderCache)
			{

				// Example: flags holding only ReadableTexture give readableTexture true and
				// embedded false, so a new entry is a GraphicDownloader with a readable texture.
				bool readableTexture = (flags & MediaElementCreationFlags.ReadableTexture) == MediaElementCreationFlags.ReadableTexture;
				bool embedded = (flags & MediaElementCreationFlags.Embedded) == MediaElementCreationFlags.Embedded;
				if (LoaderCache.ContainsKey(graphicRecord.Md5Url))
				{
					loader = LoaderCache[graphicRecord.Md5Url];
					var graphicDownloader = loader as GraphicDownloader;
					// A cached downloader is only upgraded from non-readable to readable, never
					// back. A loader that is not a GraphicDownloader, or a request without
					// ReadableTexture, gets the cached loader unchanged.
					if (graphicDownloader != null && (!graphicDownloader.ReadableTexture && readableTexture))
					{
						graphicDownloader.ReadableTexture = true;
					}
				}
				else
				{
					if (embedded)
					{
						loader = new EmbeddedGraphicLoader(MediaElementLoaderDependencies, graphicRecord);
					}
					else
					{
						loader = new GraphicDownloader(MediaElementLoaderDependencies, graphicRecord, readableTexture);
					}
					LoaderCache.Add(graphicRecord.Md5Url, loader);
				}
			}
			// Each branch assigns loader inside the lock, and the value is returned after the lock
			// is released.
			return loader;
		}

		public virtual IMediaElementLoader Create(AnimationRecord animationRecord)
		{
			return Create(animationRecord, MediaElementCreationFlags.None);
		}

		public virtual IMediaElementLoader Create(AnimationRecord animationRecord, MediaElementCreationFlags flags)
		{
			lock (LoaderCache)
			{
				if (!LoaderCache.ContainsKey(animationRecord.Md5Url))
				{
					MediaElementLoader loader;
					if ((flags & MediaElementCreationFlags.Embedded) == MediaElementCreationFlags.Embedded)
					{
						loader = new EmbeddedAnimationLoader(MediaElementLoaderDependencies, animationRecord);
					}
					else
					{
						loader = new AnimationDownloader(MediaElementLoaderDependencies, animationRecord);
					}
					LoaderCache.Add(animationRecord.Md5Url, loader);
				}
				return LoaderCache[animationRecord.Md5Url];
			}
		}

		public virtual IMediaElementLoader Create(AssetBundleRecord assetBundleRecord, MediaElementCreationFlags flags)
		{
			lock (LoaderCache)
			{
				// Asset bundles have no embedded loader type; only downloaders are created here,
				// whatever the flags.
				if (!LoaderCache.ContainsKey(assetBundleRecord.Md5Url))
				{
					MediaElementLoader loader = new AssetBundleDownloader(MediaElementLoaderDependencies, assetBundleRecord);
					LoaderCache.Add(assetBundleRecord.Md5Url, loader);
				}
				return LoaderCache[assetBundleRecord.Md5Url];
			}
		}

		public virtual IMediaElementLoader Create(VideoRecord videoRecord)
		{
			return Create(videoRecord, MediaElementCreationFlags.None);
		}

		public virtual IMediaElementLoader Create(VideoRecord videoRecord, MediaElementCreationFlags flags)
		{
			lock (LoaderCache)
			{
				if (!LoaderCache.ContainsKey(videoRecord.Md5Url))
				{
					MediaElementLoader loader;
					if ((flags & MediaElementCreationFlags.Embedded) == MediaElementCreationFlags.Embedded)
					{
						loader = new EmbeddedVideoLoader(MediaElementLoaderDependencies, videoRecord);
					}
					else
					{
						loader = new VideoDownloader(MediaElementLoaderDependencies, videoRecord);
					}
					LoaderCache.Add(videoRecord.Md5Url, loader);
				}
				else if (LoaderCache[videoRecord.Md5Url].MediaElement as VideoElement != null)
				{
					var video = LoaderCache[videoRecord.Md5Url].MediaElement as VideoElement;
					//If the texture is disposed recreate the element
					if (video.MovieTexture != null && video.MovieTexture.Disposed)
					{
						// The replacement follows this call's Embedded flag, which may differ from
						// the flag the old loader was built with.
						MediaElementLoader loader;
						if ((flags & MediaElementCreationFlags.Embedded) == MediaElementCreationFlags.Embedded)
						{
							loader = new EmbeddedVideoLoader(MediaElementLoaderDependencies, videoRecord);
						}
						else
						{
							loader = new VideoDownloader(MediaElementLoaderDependencies, videoRecord);
						}
						LoaderCache[videoRecord.Md5Url] = loader;
					}
				}
				return LoaderCache[videoRecord.Md5Url];
			}
		}

		public void Remove(MediaRecord mediaRecord)
		{
			// An Md5Url that is not cached is ignored; a cached loader is disposed first, which
			// releases its element.
			lock (LoaderCache)
			{
				if (LoaderCache.ContainsKey(mediaRecord.Md5Url))
				{
					LoaderCache[mediaRecord.Md5Url].Dispose();
					LoaderCache.Remove(mediaRecord.Md5Url);
				}
			}
		}

		public void Dispose()
		{
			// Each loader gets EnsureCached before Dispose releases its element; for asset bundle
			// downloaders that call does nothing.
			foreach (MediaElementLoader loader in LoaderCache.Values)
			{
				loader.EnsureCached();
				loader.Dispose();
			}

			LoaderCache.Clear();
		}

		public int GetBytesDownloaded()
		{
			// Adds DownloadedSize over the loaders in the cache now, so a loader that has been
			// removed or replaced no longer counts.
			var bytes = 0;
			foreach (var item in LoaderCache)
			{
				bytes += item.Value.DownloadedSize;
			}
			return bytes;
		}
	}
}
