using System.Collections.Generic;
using Lanvania.Interface.Media;

namespace Lanvania.Interface.Sprites
{
    /// <summary>
    /// An activity's sprites of one kind by key, built from its media.
    /// </summary>
    public interface ISpriteAssetManager<T> : IDictionary<string, T> where T : class, ISprite
    {
        void Add(string key, string mediaName, ISprite parent = null, IMediaSet mediaSet = null, bool waitForDownload = true);
        bool TryAdd(string key, string mediaName, ISprite parent = null, bool waitForDownload = true);
        void ChangeTargetMediaSet(IMediaSet newMediaSet);
    }
}
