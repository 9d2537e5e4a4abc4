// Stand-in for the Unity engine's Resources, TextAsset, PlayerPrefs and Application.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public partial class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; private set; }

        public byte[] bytes
        {
            get { return System.Text.Encoding.UTF8.GetBytes(text); }
        }
    }

    /// <summary>
    /// Loads from a resources folder (Application.resourcesPath): text files as TextAsset, and objects that the host
    /// or a test registers (prefabs). Gives null when absent.
    /// </summary>
    public static partial class Resources
    {
        private static readonly Dictionary<string, Object> _registered = new Dictionary<string, Object>();

        /// <summary>
        /// Makes an object (a prefab built in code) loadable under a path. A prefab object is built inactive, so that
        /// its scripts do not wake while it is put together; as an asset it then leaves the scene and counts as active,
        /// so that its instances are.
        /// </summary>
        public static void Register(string path, Object asset)
        {
            _registered[path] = asset;
            if (asset is GameObject go && !go.activeSelf)
            {
                PlayerLoop.Unroot(go);
                go.activeSelf = true;
            }
        }

        public static void Clear()
        {
            _registered.Clear();
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type type)
        {
            if (_registered.TryGetValue(path, out var asset))
            {
                if (type.IsInstanceOfType(asset)) return asset;
                if (asset is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            }
            if (type.IsAssignableFrom(typeof(TextAsset)))
            {
                var file = FindFile(path);
                if (file != null) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileNameWithoutExtension(file) };
            }
            return null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            return _registered.Where(p => p.Key.StartsWith(path)).Select(p => p.Value).OfType<T>().ToArray();
        }

        private static string FindFile(string path)
        {
            var folder = Application.resourcesPath;
            if (folder == null || !Directory.Exists(folder)) return null;
            var dir = Path.Combine(folder, Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            var name = Path.GetFileName(path);
            return Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == name);
        }

        public static void UnloadUnusedAssets()
        {
        }
    }
}
