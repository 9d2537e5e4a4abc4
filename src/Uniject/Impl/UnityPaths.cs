using Lanvania.Interface.Framework;
using UnityEngine;

namespace Uniject.Impl
{
    /// <summary>
    /// <see cref="IPaths"/> over the engine's Application folders.
    /// </summary>
    public class UnityPaths : IPaths
    {
        public string PersistentDataPath { get { return Application.persistentDataPath; } }
        public string StreamingAssetsPath { get { return Application.streamingAssetsPath; } }
    }
}
