/*
 * Maps a media file name, expected to be a hash-based name with its extension, to a location. When
 * caching is enabled and the file exists in a per-platform local cache folder, the result is a
 * file URI there; otherwise it is an HTTP(S) URI under the chosen media server. Both kinds are
 * built by one helper that places each file in a subfolder named after the first two characters of
 * its name. The remote prefix comes from the best media server recorded in the session by
 * MediaServerChooser, with a fixed default as fallback. Both prefixes are cached lazily once they
 * are non-empty.
 */
using System;
using Lanvania.Interface.Framework;
using Lanvania.Interface.Media;
using System.IO;
using Lanvania.Common;
using Lanvania.Interface.Enum;
using Lanvania.Interface.Primitives;
using Uniject;

namespace Lanvania.Activities.Media
{
    public class MediaPathResolver : IMediaPathResolver
    {
        public const int MediaServerPort = 8080;
        private const string LocalMediaServerPattern = "http://127.0.0.1:{0}/media/";
        public const string UMediaUrl = "http://umedia.contoso.example/media/";
        public const string SecureUMediaUrl = "https://umedia.contoso.example/media/";
        private readonly IPaths _paths;
        private readonly IFile _file;
        private readonly ISessionData _sessionData;
        private readonly IApplication _application;
        private readonly IResourceLoader _resourceLoader;
        private string _localMediaPrefix;
        private string _remoteMediaPrefix;

        public MediaPathResolver(IPaths paths, IFile file, ISessionData sessionData, IApplication application, IResourceLoader resourceLoader)
        {
            _paths = paths;
            _file = file;
            _sessionData = sessionData;
            _application = application;
            _resourceLoader = resourceLoader;
        }

        public static Uri LocalMediaServer = new Uri(string.Format(LocalMediaServerPattern, MediaServerPort));

        public string GetUri(string md5FileNameWithExtension)
        {
            // The local check hits the file system on every call; when caching is disabled it is
            // skipped and the remote URI is returned.
            return FileExistsLocally(md5FileNameWithExtension) ? GetLocalUri(md5FileNameWithExtension) : GetRemoteUri(md5FileNameWithExtension);
        }

        public string GetLocalPath(string md5FileNameWithExtension)
        {
            var uri = new Uri(BuildUri(LocalMediaPrefix, md5FileNameWithExtension));
            return uri.LocalPath;
        }

        public bool IsLocalPath(string path)
        {
            // This is only a substring test: any string holding the file scheme marker anywhere
            // counts as local, and a bare OS path without it does not.
            return path.Contains("file://");
        }

        public string LocalMediaDirectory
        {
            get
            {
                // Returns empty when the platform gives no default local path, instead of letting
                // new Uri throw on an empty string.
                if (string.IsNullOrEmpty(LocalMediaPrefix))
                {
                    return string.Empty;
                }

                var uri = new Uri(LocalMediaPrefix);
                return uri.LocalPath;
            }
        }

        public string GetLocalUri(string md5FileNameWithExtension)
        {
            return BuildUri(LocalMediaPrefix, md5FileNameWithExtension);
        }

        public string GetRemoteUri(string md5FileNameWithExtension)
        {
            return BuildUri(RemoteMediaPrefix, md5FileNameWithExtension);
        }

        public virtual bool FileExistsLocally(string md5FileNameWithExtension)
        {
            if (_application.CachingMode == CachingMode.Disabled)
            {
                return false;
            }

            var path = GetLocalPath(md5FileNameWithExtension);

            return _file.Exists(path);
        }

        public string BuildMd5Path(string md5FileNameWithExtension)
        {
            if (string.IsNullOrEmpty(md5FileNameWithExtension) || md5FileNameWithExtension.Length < 2)
            {
                return md5FileNameWithExtension;
            }

            // For example "ab12cd.png" becomes "ab/ab12cd.png", spreading files over subfolders
            // named by their first two characters.
            return md5FileNameWithExtension.Substring(0, 2) + '/' + md5FileNameWithExtension;
        }

        public string BuildUri(string prefix, string md5FileNameWithExtension)
        {
            // Path.Combine may insert a backslash on Windows, so the next line turns every
            // backslash into a slash before parsing. A local folder prefix then yields a file URI,
            // and a server prefix yields an HTTP(S) one.
            var combined = System.IO.Path.Combine(prefix, BuildMd5Path(md5FileNameWithExtension));
            combined = combined.Replace("\\", "/");
            var uri = new Uri(combined);
            return uri.AbsoluteUri;
        }

        public string BuildEmbeddedPath(string mediaName, string md5FileNameWithExtension)
        {
            var name = System.IO.Path.Combine("EmbeddedMedia", mediaName + System.IO.Path.GetExtension(md5FileNameWithExtension));
            name = name.Replace("\\", "/");
            return name;
        }

        public string BuildStreamingAssetsUri(string mediaName, string md5FileNameWithExtension)
        {
            var ext = System.IO.Path.GetExtension(md5FileNameWithExtension);
            // The extension is appended twice, so media "intro" with "ab12.mp4" maps to
            // "intro.mp4.mp4" under the streaming assets folder.
            var combined = System.IO.Path.Combine(_paths.StreamingAssetsPath, mediaName + ext + ext);
            combined = combined.Replace("\\", "/");
            var uri = new Uri(combined);
            return uri.AbsoluteUri;
        }

        public string BuildProcessedImlUri(string prefix, string activityName)
        {
            var combined = System.IO.Path.Combine(prefix, string.Format("{0}.iml.bytes", activityName));
            combined = combined.Replace("\\", "/");
            var uri = new Uri(combined);
            return uri.AbsoluteUri;
        }

        public string GetImlsPath()
        {
            // The Imls folder is derived from the media prefix by replacing the text "Media" with
            // "Imls", so it sits beside the media folder under the same default local path.
            var uri = new Uri(LocalMediaPrefix.Replace("Media", "Imls"));
            return uri.LocalPath;
        }

        public string GetProcessedImlPath(string activityName)
        {
            var uri = new Uri(BuildProcessedImlUri(LocalMediaPrefix.Replace("Media", "Imls"), activityName));
            return uri.LocalPath;
        }

        public string DefaultLocalMediaPath
        {
            get
            {
                if (string.IsNullOrEmpty(DefaultLocalPath))
                {
                    return string.Empty;
                }

                return System.IO.Path.Combine(DefaultLocalPath, "Media");
            }
        }

        public string DefaultLocalPath
        {
            get
            {
                // Windows uses the shared application data folder, and iPad and Mac App Store
                // builds use a caches folder reached relative to the persistent data path. Other
                // Mac builds use a fixed system-wide folder, and every other platform uses the
                // persistent data path itself, or empty when that is unset.
                var path = string.Empty;
                if (_application.IsStandaloneWindows)
                {
                    path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Contoso");
                }
                else if (_application.IsIPad || (_application.IsStandaloneOSX && _application.IsMacAppstoreRelease()))
                {
                    path = System.IO.Path.Combine(_paths.PersistentDataPath, "../Library/Caches");
                }
                else if (_application.IsStandaloneOSX && !_application.IsMacAppstoreRelease())
                {
                    path = "/Library/Application Support/Contoso";
                }
                else
                {
                    if (string.IsNullOrEmpty(_paths.PersistentDataPath))
                    {
                        return string.Empty;
                    }

                    path = _paths.PersistentDataPath;
                }

                return path;
            }
        }

        private string LocalMediaPrefix
        {
            get
            {
                // An empty default is not kept as the result, so the lookup repeats on each access
                // until the platform yields a path; a non-empty prefix is fixed for the object's
                // lifetime.
                if (string.IsNullOrEmpty(_localMediaPrefix))
                {
                    _localMediaPrefix = DefaultLocalMediaPath;
                }

                return _localMediaPrefix;
            }
        }

        public string DefaultRemoteMediaPrefix
        {
            get
            {
                if (_application.ForceHttps)
                {
                    return SecureUMediaUrl;
                }

                return UMediaUrl;
            }
        }

        private string RemoteMediaPrefix
        {
            get
            {
                if (string.IsNullOrEmpty(_remoteMediaPrefix))
                {
                    // This is read only once: after a non-empty value is cached, later changes to
                    // the session's best server, including clearing it, no longer affect this
                    // resolver's remote URIs.
                    _remoteMediaPrefix = _sessionData.MediaServerInfo.BestMediaServer;

                    if (string.IsNullOrEmpty(_remoteMediaPrefix))
                    {
                        _remoteMediaPrefix = DefaultRemoteMediaPrefix;
                    }
                }

                return _remoteMediaPrefix;
            }
        }
    }
}
